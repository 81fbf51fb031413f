/*
 * Debug panel for the CustomMinifig children of this object. A row of numbered buttons picks one
 * figure. Each part row's arrow buttons message that figure's Prev or Next method by name to cycle
 * its head accessory, head, body or legs. Save calls User.Save. Nothing is drawn until targets is
 * filled, one frame after start.
 */
using UnityEngine;
using System.Collections;

public class CustomMinifigTestGUI : MonoBehaviour
{
    private CustomMinifig[] targets;
    private int selected;

    IEnumerator Start()
    {
        // Waits one frame before gathering the figures; until then targets is null and OnGUI
        // returns early.
        yield return 0;
        targets = gameObject.GetComponentsInChildren<CustomMinifig>();
    }

    void OnGUI()
    {
        if (targets == null || targets.Length == 0)
        {
            return;
        }

        // Minifig Select
        GUILayout.BeginHorizontal();
        // Labels are 1-based while selected is 0-based: three figures give buttons 1, 2 and 3 in
        // one row, and button 2 sets selected to 1.
        string[] labels = new string[targets.Length];
        for (int i = 0; i < labels.Length; i++)
        {
            labels[i] = (i + 1).ToString();
        }
        // The grid has as many columns as figures, so all the buttons sit on a single row.
        selected = GUILayout.SelectionGrid(selected, labels, labels.Length);
        GUILayout.EndHorizontal();

        // Head Accessory
        GUILayout.BeginHorizontal();
        if (GUILayout.Button("<"))
        {
            // The method is called by name, so renaming it on CustomMinifig only shows up at
            // runtime, as a missing-receiver error.
            targets[selected].SendMessage("PrevHeadAccessory");
        }
        GUILayout.Label("HEAD ACCESSORY");
        if (GUILayout.Button(">"))
        {
            targets[selected].SendMessage("NextHeadAccessory");
        }
        GUILayout.EndHorizontal();

        // Head
        GUILayout.BeginHorizontal();
        if (GUILayout.Button("<"))
        {
            targets[selected].SendMessage("PrevHead");
        }
        GUILayout.Label("HEAD");
        if (GUILayout.Button(">"))
        {
            targets[selected].SendMessage("NextHead");
        }
        GUILayout.EndHorizontal();

        // Torso
        GUILayout.BeginHorizontal();
        if (GUILayout.Button("<"))
        {
            targets[selected].SendMessage("PrevBody");
        }
        GUILayout.Label("BODY");
        if (GUILayout.Button(">"))
        {
            targets[selected].SendMessage("NextBody");
        }
        GUILayout.EndHorizontal();

        // Legs
        GUILayout.BeginHorizontal();
        if (GUILayout.Button("<"))
        {
            targets[selected].SendMessage("PrevLegs");
        }
        GUILayout.Label("LEGS");
        if (GUILayout.Button(">"))
        {
            targets[selected].SendMessage("NextLegs");
        }
        GUILayout.EndHorizontal();

        // Save
        GUILayout.BeginHorizontal();
        if (GUILayout.Button("Save"))
        {
            // Saving goes through User, whose onWillSave event lets CustomMinifigController export
            // the figures.
            SingletonBehaviour<User>.Instance.Save();
        }
        GUILayout.EndHorizontal();
    }
}
