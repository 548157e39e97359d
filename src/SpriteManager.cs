/*
 * A component that also runs in edit mode; its Main method does nothing.
 */
using System;
using UnityEngine;

[Serializable]
[ExecuteInEditMode]
public class SpriteManager : MonoBehaviour
{
    public virtual void Main()
    {
    }
}
