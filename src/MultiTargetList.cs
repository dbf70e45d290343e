using UnityEngine;


/// <summary>
/// This class is responsible to hold enums that are shared across several scripts
/// </summary>
public enum MultiTargetList { BullsEye,OuterSircle1,OuterCircle2,OuterCircle3, OuterCircle4,OuterCircle5,OuterCircle6,OuterCircle8}
