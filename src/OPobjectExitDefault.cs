/*
 * Exit behaviour that stores its OPobject but does nothing on Exit.
 */
using UnityEngine;

public class OPobjectExitDefault : OPobjectExit {

    public OPobjectExitDefault(OPobject scr)
    {
        script = scr;
    }
    public override void Exit()
    {
    }
}
