/*
 * Plain straight Cast_Base bullet carrying one extra public myActor field.
 */
using UnityEngine;

public class Cast_Line_Normal : Cast_Base
{
    public Actor myActor;
}
