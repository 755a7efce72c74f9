/*
 * Declares an empty ThinkGear class with no members.
 */
using System.Timers;
using LitJson;
using UnityEngine;


public class ThinkGear
{
}
