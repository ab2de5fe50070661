/*
 * Hands out added elements in random order without repeats until a pass is used up, then starts a
 * new pass over the same elements.
 */
using System.Collections.Generic;
using UnityEngine;

public class ShuffleQueue<T>
{
    private List<T> _data = new List<T>();
    private int _cursor = 0;

    public int Count {
        get {
            return _data.Count;
        }
    }

    public void Add(T element) {
        Add(element, 1);
    }

    public void Add(T element, int count) {
        if (count <= 0) {
            throw new System.ArgumentException("count < 1");
        }

        for (int i = 0; i < count; ++i) {
            _data.Add(element);
        }

        // Adding an element restarts the pass, so every element can be drawn next.
        _cursor = _data.Count - 1;
    }

    public void Clear() {
        _data.Clear();
        _cursor = 0;
    }

    public T GetNext() {
        // A cursor of 0 means one element is left: it is returned from slot 0 and the cursor
        // resets. For example, three entries are drawn from 3, then 2, then 1 slot.
        if (_cursor < 1) {
            _cursor = _data.Count - 1;
            return _data[0];
        }

        // Generate random index in [0, _cursor + 1)
        int index = UnityEngine.Random.Range(0, _cursor + 1);
        // Swap selected element with element at _cursor
        T result = _data[index];
        _data[index] = _data[_cursor];
        _data[_cursor] = result;

        _cursor--;

        return result;
    }
}
