/*
 * Delegate taking one string argument named json and returning nothing.
 */
using System.Xml.Serialization;

using UnityEngine;

public delegate void MUMAPIComplete(string json);
