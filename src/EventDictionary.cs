/*
 * Keys multicast delegates by an id so callers can subscribe, unsubscribe and fire handlers by id.
 * One class handles parameterless actions and the other passes one argument; both hide the
 * constructor so instances come from Create. Adding to an existing id combines delegates, removal
 * drops the key once the last handler is gone, and firing an id with no key does nothing.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class EventDictionary<ID>
{
    Dictionary<ID, Action> mBuffer;

    private EventDictionary()
    {
        mBuffer = new Dictionary<ID, Action>();
    }

    public static EventDictionary<ID> Create()
    {
        return new EventDictionary<ID>();
    }

    public void RegistEvent(ID id, Action act)
    {
        if (mBuffer.ContainsKey(id))
        {
            // += appends, so the same handler added twice runs twice.
            mBuffer[id] += act;
        }
        else
        {
            mBuffer.Add(id, act);
        }

    }


    public void RemoveEvent(ID id, Action act)
    {
        if (mBuffer.ContainsKey(id))
        {
            mBuffer[id] -= act;

            // Removing the key once the delegate chain is empty keeps Execute from invoking null.
            if (mBuffer[id] == null)
            {
                mBuffer.Remove(id);
            }
        }

    }


    public void Execute(ID id)
    {
        if (mBuffer.ContainsKey(id))
        {
            mBuffer[id]();
        }
    }

}

public class EventDictionary<ID, Param>
{
    Dictionary<ID, Action<Param>> mBuffer;

    private EventDictionary()
    {
        mBuffer = new Dictionary<ID, Action<Param>>();
    }

    public static EventDictionary<ID, Param> Create()
    {
        return new EventDictionary<ID, Param>();
    }

    public void RegistEvent(ID id, Action<Param> act)
    {
        // Null handlers are ignored in this version.
        if (act == null)
        {
            return;
        }
        if (mBuffer.ContainsKey(id))
        {
            mBuffer[id] += act;
        }
        else
        {
            mBuffer.Add(id, act);
        }

    }

    public void RemoveEvent(ID id, Action<Param> act)
    {
        if (mBuffer.ContainsKey(id))
        {
            mBuffer[id] -= act;

            if (mBuffer[id] == null)
            {
                mBuffer.Remove(id);
            }
        }

    }

    public void Clear(ID id)
    {
        if (mBuffer.ContainsKey(id))
        {
            mBuffer.Remove(id);
        }
    }

    public void Clear()
    {
        mBuffer.Clear();
    }

    public void Execute(ID id, Param p)
    {
        if (mBuffer.ContainsKey(id))
        {
            mBuffer[id](p);
        }
    }

    public void ExecuteAndRemove(ID id, Param p)
    {
        if (mBuffer.ContainsKey(id))
        {
            // The key is removed before invoking, so a handler that registers the same id again
            // starts a new chain that this call does not run.
            Action<Param> act = mBuffer[id];
            mBuffer.Remove(id);
            act(p);
        }
    }

    public void RegistEventSingle(ID id, Action<Param> act)
    {
        if (mBuffer.ContainsKey(id))
        {
            // Replaces any existing handlers, so only this one remains.
            mBuffer[id] = act;
        }
        else
        {
            mBuffer.Add(id, act);
        }

    }

}
