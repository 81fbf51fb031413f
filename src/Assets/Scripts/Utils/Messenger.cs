/*
 * A string-keyed event bus with typed listeners for zero to three arguments. Every Messenger
 * variant reads and writes the same dictionary held by MessengerInternal, so each event name
 * belongs to a single delegate signature across all variants. AddListener and RemoveListener call
 * MessengerInternal hooks around combining or removing the handler. Broadcast calls OnBroadcasting
 * and then invokes the stored delegate only when its type matches the variant, throwing the
 * exception MessengerInternal creates otherwise.
 */
using System;
using System.Collections.Generic;

public static class Messenger
{
    /// <summary>
    /// This holds the same reference as MessengerInternal.eventTable, not a copy, so entries added
    /// through any variant are visible here.
    /// </summary>
    private static Dictionary<string, Delegate> eventTable = MessengerInternal.eventTable;

    //No parameters
    public static void AddListener(string eventType, Callback handler)
    {
        MessengerInternal.OnListenerAdding(eventType, handler);
        // The indexer read throws KeyNotFoundException when the key is absent, so an entry for
        // eventType must exist once OnListenerAdding returns. The cast throws InvalidCastException
        // when the stored delegate has another signature, while a null entry casts fine and
        // combining null with handler yields just handler.
        eventTable[eventType] = (Callback)eventTable[eventType] + handler;
    }
    
    public static void RemoveListener(string eventType, Callback handler)
    {
        MessengerInternal.OnListenerRemoving(eventType, handler);
        // Delegate subtraction removes the last matching occurrence of handler; removing the final
        // handler leaves null in the entry before OnListenerRemoved runs.
        eventTable[eventType] = (Callback)eventTable[eventType] - handler;
        MessengerInternal.OnListenerRemoved(eventType);
    }


    //Broadcast
    public static void Broadcast(string eventType)
    {
        Broadcast(eventType, MessengerInternal.DEFAULT_MODE);
    }
    
    public static void Broadcast(string eventType, MessengerMode mode)
    {
        MessengerInternal.OnBroadcasting(eventType, mode);
        Delegate del;
        // An unknown eventType does nothing beyond the OnBroadcasting call.
        if (eventTable.TryGetValue(eventType, out del))
        {
            Callback back = del as Callback;
            // The as cast yields null both for a delegate of another signature and for a null
            // entry, so either case takes the throw branch.
            if (back != null)
            {
                // A multicast delegate invokes its listeners in the order they were added.
                back();
            }
            else
            {
                throw MessengerInternal.CreateBroadcastSignatureException(eventType);
            }
        }
    }
}

/// <summary>
/// Same pattern with one argument of type T.
/// </summary>
public static class Messenger<T>
{
    /// <summary>
    /// Each closed generic type gets its own static field, but every one is initialised to the same
    /// shared dictionary.
    /// </summary>
    private static Dictionary<string, Delegate> eventTable = MessengerInternal.eventTable;

    public static void AddListener(string eventType, Callback<T> handler)
    {
        MessengerInternal.OnListenerAdding(eventType, handler);
        // If a listener of another signature is already stored under eventType, this cast throws
        // InvalidCastException, so Messenger<int> and Messenger<float> cannot share an event name.
        eventTable[eventType] = (Callback<T>)eventTable[eventType] + handler;
    }

    public static void RemoveListener(string eventType, Callback<T> handler)
    {
        MessengerInternal.OnListenerRemoving(eventType, handler);
        eventTable[eventType] = (Callback<T>)eventTable[eventType] - handler;
        MessengerInternal.OnListenerRemoved(eventType);
    }


    //Broadcast
    public static void Broadcast(string eventType, T arg1)
    {
        Broadcast(eventType, arg1, MessengerInternal.DEFAULT_MODE);
    }
    
    public static void Broadcast(string eventType, T arg1, MessengerMode mode)
    {
        MessengerInternal.OnBroadcasting(eventType, mode);
        Delegate del;
        if (eventTable.TryGetValue(eventType, out del))
        {
            // Matching is by exact delegate type, so a Callback for a different T fails the cast
            // and throws.
            Callback<T> back = del as Callback<T>;
            if (back != null)
            {
                back(arg1);
            }
            else
            {
                throw MessengerInternal.CreateBroadcastSignatureException(eventType);
            }
        }
    }
}

/// <summary>
/// Two-argument variant with the same add, remove and broadcast rules over the shared table.
/// </summary>
public static class Messenger<T, U>
{
    private static Dictionary<string, Delegate> eventTable = MessengerInternal.eventTable;

    public static void AddListener(string eventType, Callback<T, U> handler)
    {
        MessengerInternal.OnListenerAdding(eventType, handler);
        eventTable[eventType] = (Callback<T, U>)eventTable[eventType] + handler;
    }

    public static void RemoveListener(string eventType, Callback<T, U> handler)
    {
        MessengerInternal.OnListenerRemoving(eventType, handler);
        eventTable[eventType] = (Callback<T, U>)eventTable[eventType] - handler;
        MessengerInternal.OnListenerRemoved(eventType);
    }


    //Broadcast
    public static void Broadcast(string eventType, T arg1, U arg2)
    {
        Broadcast(eventType, arg1, arg2, MessengerInternal.DEFAULT_MODE);
    }

    public static void Broadcast(string eventType, T arg1, U arg2, MessengerMode mode)
    {
        MessengerInternal.OnBroadcasting(eventType, mode);
        Delegate del;
        if (eventTable.TryGetValue(eventType, out del))
        {
            Callback<T, U> back = del as Callback<T, U>;
            if (back != null)
            {
                back(arg1, arg2);
            }
            else
            {
                throw MessengerInternal.CreateBroadcastSignatureException(eventType);
            }
        }
    }
}

/// <summary>
/// Three-argument variant with the same add, remove and broadcast rules over the shared table.
/// </summary>
public static class Messenger<T, U, V>
{
    private static Dictionary<string, Delegate> eventTable = MessengerInternal.eventTable;

    public static void AddListener(string eventType, Callback<T, U, V> handler)
    {
        MessengerInternal.OnListenerAdding(eventType, handler);
        eventTable[eventType] = (Callback<T, U, V>)eventTable[eventType] + handler;
    }

    public static void RemoveListener(string eventType, Callback<T, U, V> handler)
    {
        MessengerInternal.OnListenerRemoving(eventType, handler);
        eventTable[eventType] = (Callback<T, U, V>)eventTable[eventType] - handler;
        MessengerInternal.OnListenerRemoved(eventType);
    }


    //Broadcast
    public static void Broadcast(string eventType, T arg1, U arg2, V arg3)
    {
        Broadcast(eventType, arg1, arg2, arg3, MessengerInternal.DEFAULT_MODE);
    }

    public static void Broadcast(string eventType, T arg1, U arg2, V arg3, MessengerMode mode)
    {
        MessengerInternal.OnBroadcasting(eventType, mode);
        Delegate del;
        if (eventTable.TryGetValue(eventType, out del))
        {
            Callback<T, U, V> back = del as Callback<T, U, V>;
            if (back != null)
            {
                back(arg1, arg2, arg3);
            }
            else
            {
                throw MessengerInternal.CreateBroadcastSignatureException(eventType);
            }
        }
    }
}
