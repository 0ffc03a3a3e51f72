using System;
using Boo.Lang.Runtime;
using UnityEngine;
using UnityScript.Lang;
using Boo.Lang;
using Array = UnityScript.Lang.Array;
[Serializable]
public class Lng : MonoBehaviour
{
    public static Array langArr = StringTable.arrGlobal;

    public Lng()
    {
    }

    public void Update()
    {
    }

    public static string GetText(double pos)
    {
        return (string)langArr[(int)pos];
    }

    public void Main()
    {
    }
}
