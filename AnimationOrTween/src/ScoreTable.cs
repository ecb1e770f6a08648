/*
 * Declares a serializable dictionary from string keys to gameState values.
 */
using UnityEngine;
using System;
using System.Runtime.Serialization.Formatters.Binary;

[Serializable]
class ScoreTable : System.Collections.Generic.Dictionary<string, gameState> { }

[Serializable]
class gameState { }
