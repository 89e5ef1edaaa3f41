/*
 * Base for exit behaviours: each subclass holds an OPobject reference and implements Exit.
 */
using UnityEngine;

public abstract class OPobjectExit
{
    public OPobject script;

    public abstract void Exit();
}
