/*
 * Translates key names given as text into Unity KeyCode values through a lookup table built once
 * in the static constructor. GetKeyCode lowercases the name before the lookup and returns
 * KeyCode.None for any name not in the table, so callers must check for None rather than expect an
 * exception. Several names can point to the same key, which gives aliases.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace Blueprint.framework.impl
{

    public class BlueKeyCodeMap
    {
        /// <summary>
        /// Filled once by the static constructor and only read afterwards.
        /// </summary>
        static private Dictionary<string, KeyCode> KeyDic;

        /// <summary>
        /// Dictionary.Add throws on a repeated key, so every new name must be unique; otherwise
        /// type initialisation fails and every later use of this class throws.
        /// </summary>
        static BlueKeyCodeMap()
        {
            KeyDic = new Dictionary<string, KeyCode>();
            // Each letter is entered in lower and upper case, and both point to the same KeyCode.
            KeyDic.Add("a", KeyCode.A);
            KeyDic.Add("b", KeyCode.B);
            KeyDic.Add("c", KeyCode.C);
            KeyDic.Add("A", KeyCode.A);
            KeyDic.Add("B", KeyCode.B);
            KeyDic.Add("C", KeyCode.C);
            KeyDic.Add("d", KeyCode.D);
            KeyDic.Add("e", KeyCode.E);
            KeyDic.Add("f", KeyCode.F);
            KeyDic.Add("D", KeyCode.D);
            KeyDic.Add("E", KeyCode.E);
            KeyDic.Add("F", KeyCode.F);
            KeyDic.Add("g", KeyCode.G);
            KeyDic.Add("h", KeyCode.H);
            KeyDic.Add("i", KeyCode.I);
            KeyDic.Add("G", KeyCode.G);
            KeyDic.Add("H", KeyCode.H);
            KeyDic.Add("I", KeyCode.I);
            KeyDic.Add("j", KeyCode.J);
            KeyDic.Add("k", KeyCode.K);
            KeyDic.Add("l", KeyCode.L);
            KeyDic.Add("J", KeyCode.J);
            KeyDic.Add("K", KeyCode.K);
            KeyDic.Add("L", KeyCode.L);
            KeyDic.Add("m", KeyCode.M);
            KeyDic.Add("n", KeyCode.N);
            KeyDic.Add("o", KeyCode.O);
            KeyDic.Add("M", KeyCode.M);
            KeyDic.Add("N", KeyCode.N);
            KeyDic.Add("O", KeyCode.O);
            KeyDic.Add("p", KeyCode.P);
            KeyDic.Add("q", KeyCode.Q);
            KeyDic.Add("r", KeyCode.R);
            KeyDic.Add("P", KeyCode.P);
            KeyDic.Add("Q", KeyCode.Q);
            KeyDic.Add("R", KeyCode.R);
            KeyDic.Add("s", KeyCode.S);
            KeyDic.Add("t", KeyCode.T);
            KeyDic.Add("u", KeyCode.U);
            KeyDic.Add("S", KeyCode.S);
            KeyDic.Add("T", KeyCode.T);
            KeyDic.Add("U", KeyCode.U);
            KeyDic.Add("v", KeyCode.V);
            KeyDic.Add("w", KeyCode.W);
            KeyDic.Add("x", KeyCode.X);
            KeyDic.Add("V", KeyCode.V);
            KeyDic.Add("W", KeyCode.W);
            KeyDic.Add("X", KeyCode.X);
            KeyDic.Add("y", KeyCode.Y);
            KeyDic.Add("z", KeyCode.Z);
            KeyDic.Add("Y", KeyCode.Y);
            KeyDic.Add("Z", KeyCode.Z);
            // Digits map to the top-row Alpha keys; keypad digits use the "pad" prefix further
            // down.
            KeyDic.Add("0", KeyCode.Alpha0);
            KeyDic.Add("1", KeyCode.Alpha1);
            KeyDic.Add("2", KeyCode.Alpha2);
            KeyDic.Add("3", KeyCode.Alpha3);
            KeyDic.Add("4", KeyCode.Alpha4);
            KeyDic.Add("5", KeyCode.Alpha5);
            KeyDic.Add("6", KeyCode.Alpha6);
            KeyDic.Add("7", KeyCode.Alpha7);
            KeyDic.Add("8", KeyCode.Alpha8);
            KeyDic.Add("9", KeyCode.Alpha9);
            KeyDic.Add("backspace", KeyCode.Backspace);
            KeyDic.Add("delete", KeyCode.Delete);
            KeyDic.Add("tab", KeyCode.Tab);
            KeyDic.Add("return", KeyCode.Return);
            KeyDic.Add("pause", KeyCode.Pause);
            // "enter" is an alias for "return", and both give KeyCode.Return; the keypad enter key
            // is "padenter".
            KeyDic.Add("enter", KeyCode.Return);
            KeyDic.Add("esc", KeyCode.Escape);
            KeyDic.Add("space", KeyCode.Space);
            KeyDic.Add("up", KeyCode.UpArrow);
            KeyDic.Add("down", KeyCode.DownArrow);
            KeyDic.Add("right", KeyCode.RightArrow);
            KeyDic.Add("left", KeyCode.LeftArrow);
            KeyDic.Add("insert", KeyCode.Insert);
            KeyDic.Add("home", KeyCode.Home);
            KeyDic.Add("end", KeyCode.End);
            // Named keys are spelled in lower case to match the lowercased lookup; for example,
            // "PageUp" becomes "pageup" and returns KeyCode.PageUp.
            KeyDic.Add("pageup", KeyCode.PageUp);
            KeyDic.Add("pagedown", KeyCode.PageDown);
            // Function keys f1 to f12; a name such as "F5" is lowercased to "f5" before the
            // lookup.
            KeyDic.Add("f1", KeyCode.F1);
            KeyDic.Add("f2", KeyCode.F2);
            KeyDic.Add("f3", KeyCode.F3);
            KeyDic.Add("f4", KeyCode.F4);
            KeyDic.Add("f5", KeyCode.F5);
            KeyDic.Add("f6", KeyCode.F6);
            KeyDic.Add("f7", KeyCode.F7);
            KeyDic.Add("f8", KeyCode.F8);
            KeyDic.Add("f9", KeyCode.F9);
            KeyDic.Add("f10", KeyCode.F10);
            KeyDic.Add("f11", KeyCode.F11);
            KeyDic.Add("f12", KeyCode.F12);
            // Punctuation keys use the character itself, except the backslash, which is spelled
            // out.
            KeyDic.Add("`", KeyCode.BackQuote);
            KeyDic.Add("[", KeyCode.LeftBracket);
            KeyDic.Add("]", KeyCode.RightBracket);
            KeyDic.Add("backslash", KeyCode.Backslash);
            KeyDic.Add(";", KeyCode.Semicolon);
            KeyDic.Add("'", KeyCode.Quote);
            KeyDic.Add(",", KeyCode.Comma);
            KeyDic.Add(".", KeyCode.Period);
            KeyDic.Add("/", KeyCode.Slash);
            KeyDic.Add("-", KeyCode.Minus);
            KeyDic.Add("=", KeyCode.Equals);
            // Lock and modifier keys distinguish left and right; there is no plain "shift" or
            // "ctrl" entry, so those names return KeyCode.None.
            KeyDic.Add("numlock", KeyCode.Numlock);
            KeyDic.Add("capslock", KeyCode.CapsLock);
            KeyDic.Add("scrolllock", KeyCode.ScrollLock);
            KeyDic.Add("rightshift", KeyCode.RightShift);
            KeyDic.Add("leftshift", KeyCode.LeftShift);
            KeyDic.Add("rightcontrol", KeyCode.RightControl);
            KeyDic.Add("leftcontrol", KeyCode.LeftControl);
            KeyDic.Add("rightalt", KeyCode.RightAlt);
            KeyDic.Add("leftalt", KeyCode.LeftAlt);
            KeyDic.Add("leftwindows", KeyCode.LeftWindows);
            // "windows" is an alias that resolves to the left Windows key.
            KeyDic.Add("windows", KeyCode.LeftWindows);
            // Keypad keys use the "pad" prefix followed by the digit or symbol; for example,
            // "pad+" gives KeyCode.KeypadPlus.
            KeyDic.Add("pad0", KeyCode.Keypad0);
            KeyDic.Add("pad1", KeyCode.Keypad1);
            KeyDic.Add("pad2", KeyCode.Keypad2);
            KeyDic.Add("pad3", KeyCode.Keypad3);
            KeyDic.Add("pad4", KeyCode.Keypad4);
            KeyDic.Add("pad5", KeyCode.Keypad5);
            KeyDic.Add("pad6", KeyCode.Keypad6);
            KeyDic.Add("pad7", KeyCode.Keypad7);
            KeyDic.Add("pad8", KeyCode.Keypad8);
            KeyDic.Add("pad9", KeyCode.Keypad9);
            KeyDic.Add("pad.", KeyCode.KeypadPeriod);
            KeyDic.Add("pad/", KeyCode.KeypadDivide);
            KeyDic.Add("pad*", KeyCode.KeypadMultiply);
            KeyDic.Add("pad-", KeyCode.KeypadMinus);
            KeyDic.Add("pad+", KeyCode.KeypadPlus);
            KeyDic.Add("padenter", KeyCode.KeypadEnter);
            KeyDic.Add("pad=", KeyCode.KeypadEquals);
        }

        /// <summary>
        /// Example: "Esc" becomes "esc" and gives KeyCode.Escape, while "F13" becomes "f13", which
        /// is not in the table, so KeyCode.None is returned.
        /// </summary>
        static public KeyCode GetKeyCode(string key_str)
        {
            // Lowercasing makes lookups case-insensitive for the lower-case names in the table; a
            // null key_str throws here.
            key_str = key_str.ToLower();
            // Only exact matches are found, so extra spaces or other spellings such as "escape"
            // return KeyCode.None.
            if (KeyDic.ContainsKey(key_str))
            {
                return KeyDic[key_str];
            }

            return KeyCode.None;
        }
    }
}
