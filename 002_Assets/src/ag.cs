/*
 * A serializable MonoBehaviour whose only member, Main, does nothing.
 */
using System;
using UnityEngine;

[Serializable]
public class ag : MonoBehaviour
{
    virtual public void Main() {}
}
