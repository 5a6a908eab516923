/*
 * Holds a csvTypes value and an integer id as a serializable pair that the Unity inspector can
 * edit.
 */
using System;

[Serializable]
public class csvTextClass
{
    public csvTypes db;

    public int id;
}
