/*
 * Window type with no members of its own; everything comes from MyWindow.
 */
using UnityEngine;

public class RateWindow : MyWindow
{
}
