/*
 * A serializable holder for a single string, so Unity can store it.
 */
using UnityEngine;

[System.Serializable]
public class TextWords {

    public string text;
}
