/*
 * Extension checks on a BepInEx shortcut: the main key must be set and either pressed this frame
 * or held, with every modifier held too.
 */
using System.Linq;
using BepInEx.Configuration;
using UnityEngine;

namespace brilarex
{
    public static class KeyboardExtensions
    {
        public static bool IsKeyDown(this KeyboardShortcut shortcut)
        {
            return shortcut.MainKey != KeyCode.None && Input.GetKeyDown(shortcut.MainKey) && shortcut.Modifiers.All(Input.GetKey);
        }

        public static bool IsKeyHeld(this KeyboardShortcut shortcut)
        {
            return shortcut.MainKey != KeyCode.None && Input.GetKey(shortcut.MainKey) && shortcut.Modifiers.All(Input.GetKey);
        }
    }
}
