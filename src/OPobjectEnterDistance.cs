/*
 * Enter hook that restarts the object's OPdestroyDefaultDistance tracking: traveled distance
 * becomes zero and both stored positions become the current position.
 */
using UnityEngine;

public class OPobjectEnterDistance : OPobjectEnter {

    public OPobjectEnterDistance(OPobject scr)
    {
        script = scr;
    }
    public override void Enter()
    {
        OPdestroyDefaultDistance c = script.GetComponent<OPdestroyDefaultDistance>();
        c.TraveledDistance = 0;
        c.oldPos = c.newPos = script.transform.position;
    }
}
