/*
 * Holds one instance of each common collection type as fields of a Unity component, with a private
 * method declared per type.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class AllDataTest : MonoBehaviour
{
    /// <summary>
    /// An array of length zero: its size is fixed, so holding elements means assigning a new array.
    /// </summary>
    int[] arrayTest = new int[] { };
    ArrayList arrayListTest = new ArrayList();
    List<string> listTest = new List<string>();
    LinkedList<string> linkListTest = new LinkedList<string>();
    Queue<string> queueTest = new Queue<string>();
    Stack<string> stackTest = new Stack<string>();
    /// <summary>
    /// Keys are unique: Add throws on an existing key, while the indexer overwrites its value.
    /// </summary>
    Dictionary<string, int> dicTest = new Dictionary<string, int>();
    void Start()
    {

    }
    void ArrayTest()
    {
    }
    void ArrayListTest()
    {
    }
    void ListTest()
    {
    }
    void LinkedListTest()
    {
    }
    void QueueTest()
    {
    }
    void StackTest()
    {
    }
    void DicTest()
    {
    }
}
