/*
 * Closes MLPUIScrollController over the base element data and controller types, adding nothing.
 */
using UnityEngine;

public class TestUIScrollController : MLPUIScrollController<MLPUIScrollElementData, MLPUIScrollElementController<MLPUIScrollElementData>>
{

}
