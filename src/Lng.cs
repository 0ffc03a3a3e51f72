/*
 * Returns display strings by index from the shared StringTable.arrGlobal array.
 */
using System;
using UnityEngine;
using Array = UnityScript.Lang.Array;
[Serializable]
public class Lng : MonoBehaviour
{
    public static Array langArr = StringTable.arrGlobal;

    public void Update()
    {
    }

    public static string GetText(double pos)
    {
        return (string)langArr[(int)pos];
    }
}
