/*
 * Builds an IMGUI menu page. The constructor lays out each child folder as a button in a
 * three-column grid on the right half of the screen. Show, which must run inside OnGUI, draws a
 * title and these buttons and invokes a button's action when it is clicked.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

namespace AMEvents.UITest
{
    class GUIButton
    {
        public Rect rect;
        public string text;
        public Action click;
    }

    class TestFolder
    {
        public List<TestFolder> testFolders; // undefined 则直接执行 click
        private List<GUIButton> buttons;
        private Rect GUILabel;

        public Action click;
        public string name;
        private int dx;
        private int dy;
        private int gridX = 3;
        private int gridY = 6;

        public TestFolder(string name, List<TestFolder> testFolders)
        {
            this.testFolders = testFolders != null ? new List<TestFolder>(testFolders) : null;

            buttons = new List<GUIButton>();
            this.name = name;

            int index = 0;
            // Cell size is fixed from the screen size at construction, so with 1920x1080, dx is
            // 320 and dy is 135.
            dx = Screen.width / (2 * gridX);
            dy = Screen.height / (gridY + 2);

            GUILabel = new Rect(Screen.width / 2, dy / 2, gridX * dx, dy);

            if (testFolders != null) {
                foreach (var folder in testFolders) {
                    int x = index % gridX;
                    // Buttons are placed row by row, starting one row below the label, so index 4
                    // lands in column 1 with its top at dy*2.
                    int y = index / gridX;

                    GUIButton btn = new GUIButton();
                    btn.rect = new Rect(Screen.width / 2 + dx * x, dy * (y + 1), dx, dy);
                    btn.text = folder.name;
                    // Keeps the child's delegate as it is now, so a later change to folder.click
                    // does not reach this button.
                    btn.click = folder.click;

                    buttons.Add(btn);
                    index++;
                }
            }
        }

        public void Show()
        {
            GUIStyle labelStyle = new GUIStyle(GUI.skin.label);
            // A label height of 135 gives a font size of 45.
            labelStyle.fontSize = (int)(GUILabel.height / 3f);
            GUI.Label(GUILabel, "Current : " + this.name, labelStyle);

            if (buttons == null)
                return;

            foreach (var btn in buttons) {
                if (GUI.Button(btn.rect, btn.text)) {
                    if (btn.click != null)
                        btn.click();
                }
            }
        }
    }
}
