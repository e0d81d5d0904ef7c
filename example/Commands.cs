// The example's loop: loads the scene and runs its frames from typed commands, one a line:
// "click NAME", "tap", "esc" (each pressed for the next frame, then one second of frames) and
// "wait S" (S seconds of frames). After each, the screen shown and its visible texts are printed.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public static class Commands
{
    public static void Run(TextReader input)
    {
        Load();
        Console.WriteLine(Describe());
        string strLine;
        while (!Engine.HasQuit && (strLine = input.ReadLine()) != null)
        {
            string[] strWords = strLine.Trim().Split(' ', 2);
            if (strWords[0] == "click" && strWords.Length == 2)
            {
                Click(strWords[1]);
            }
            else if (strWords[0] == "tap")
            {
                Tap();
            }
            else if (strWords[0] == "esc")
            {
                Esc();
            }
            else if (strWords[0] == "wait" && strWords.Length == 2)
            {
                Wait(float.Parse(strWords[1], CultureInfo.InvariantCulture));
            }
            else
            {
                Console.WriteLine("commands: click NAME, tap, esc, wait S");
                continue;
            }
            Console.WriteLine(Engine.HasQuit ? "(quit)" : Describe());
        }
    }

    /// <summary>
    /// Builds the scene and runs its first second, in which the main menu slides in.
    /// </summary>
    public static void Load()
    {
        GameScene.Build();
        Wait(1.0f);
    }

    public static GameObject Screen()
    {
        return GameScene._strScreenNames.Select(strName => GameObject.Find(strName + "(Clone)")).FirstOrDefault(go => go);
    }

    /// <summary>
    /// Presses the topmost active button of the screen shown whose name or label is strName, as a
    /// Unity Button wired to the screen's OnBtnClicked does.
    /// </summary>
    public static void Click(string strName)
    {
        GameObject goScreen = Screen();
        GameObject goBtn = Visible(goScreen).LastOrDefault(go => go.GetComponent<Button>() != null && (go.name == strName || go.GetComponentInChildren<Text>().text == strName));
        if (goBtn)
        {
            goScreen.SendMessage("OnBtnClicked", goBtn);
        }
        else
        {
            Console.WriteLine("no button " + strName);
        }
        Wait(1.0f);
    }

    public static void Tap()
    {
        Engine.PressMouseButton();
        Wait(1.0f);
    }

    public static void Esc()
    {
        Engine.PressKey(KeyCode.Escape);
        Wait(1.0f);
    }

    public static void Wait(float fSeconds)
    {
        for (int i = 0; i < Math.Round(fSeconds * 60.0f) && !Engine.HasQuit; i++)
        {
            Engine.RunFrame();
        }
    }

    public static string Describe()
    {
        GameObject goScreen = Screen();
        IEnumerable<string> strTexts = Visible(goScreen).Select(go => go.GetComponent<Text>()).Where(text => text != null).Select(text => text.text.Replace("\n", " "));
        return "[" + goScreen.name.Replace("(Clone)", "") + "] " + string.Join(" | ", strTexts);
    }

    private static List<GameObject> Visible(GameObject go)
    {
        List<GameObject> goList = new List<GameObject>();
        if (go && go.activeSelf)
        {
            goList.Add(go);
            foreach (Transform child in go.transform)
            {
                goList.AddRange(Visible(child.gameObject));
            }
        }
        return goList;
    }
}
