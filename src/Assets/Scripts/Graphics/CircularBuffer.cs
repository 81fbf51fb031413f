/*
 * A fixed-size ring array: Add writes at the tail and wraps, refusing to overwrite a slot that is
 * not null, while GetNext reads at the head and wraps without clearing the slot, so items are
 * handed out again in turn.
 */
using UnityEngine;


public class CircularBuffer<T>
{
    private T[] _buffer;
    private int _head;
    private int _tail;

    public CircularBuffer(int size)
    {
        _buffer = new T[size];
        _head = 0;
        _tail = 0;
    }

    public int Size 
    {
        get { return _buffer.Length; }
    }

    public T this[int i]
    {
        get { return _buffer[i]; }
    }

    public bool Add(T t)
    {
        if(_buffer[_tail] != null)
        {
            return false;
        }
        _buffer[_tail++] = t;
        _tail = _tail % _buffer.Length;
        return true;
    }

    public T GetNext()
    {
        T tr = _buffer[_head++]; 
        _head = _head % _buffer.Length;
        return tr;
    }
}
