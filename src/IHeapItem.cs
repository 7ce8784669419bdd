using System;
using UnityEngine;

public interface IHeapItem<T> : IComparable<T>
{ // interface implement key functionality
    /// <summary>
    /// The item's place in the heap; the heap has to keep it up to date.
    /// </summary>
    int HeapIndex { get; set; }
}
