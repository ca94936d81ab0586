/*
 * Previews every custom style of an assigned GUISkin in a screen-sized table. OnGUI draws a header
 * with the skin name, the style count, a sort button and editable sample text, then one scrolling
 * row per style. Each row shows the style as a label, a box and a button, and as a greyed-out box
 * and button. Sorting reorders the skin's own customStyles array, not just the view.
 */
using UnityEngine;
using System;

public class SkinHelper : MonoBehaviour {

    public GUISkin skin;

    private Vector2 scrollView;
    private Rect area;
    private string customText = "Button";

    /// <summary>
    /// The area is fixed to the screen size once in Awake and does not follow later resolution
    /// changes.
    /// </summary>
    void Awake()
    {
        // Create the area to work in
        area = new Rect(0, 0, Screen.width, Screen.height);
    }

    void OnGUI()
    {
        // Make sure that we are created before the drawing code happens
        if (skin == null)
        {
            GUILayout.Label("No skin set for SkinHelper");
            return;
        }

        // Each Begin below needs its matching End in reverse order, or the layout fails.
        GUILayout.BeginArea(area);
            GUILayout.BeginVertical();

                // Header so we know what is going on
                GUILayout.BeginHorizontal();
                    GUILayout.Label("Skin: " + skin.name);
                    GUILayout.Label("Custom Styles: " + skin.customStyles.Length);
                    if (GUILayout.Button("Sort by name"))
                    {
                        // Sort the styles by using the StyleComparer below
                        Array.Sort(skin.customStyles, StyleComparer);
                    }
                GUILayout.EndHorizontal();

                // Header for displaying the styles
                GUILayout.BeginHorizontal("Box");
                    GUILayout.Label("Custom Styles", GUILayout.Width(area.width * 0.2f));
                    // Reserves space the size of the row buttons so that the Operations caption
                    // spans both and lines up with the Duplicate and Delete columns.
                    Rect openDropdown = GUILayoutUtility.GetRect(new GUIContent("Duplicate"), "Button");
                    Rect deleteDropdown = GUILayoutUtility.GetRect(new GUIContent("Delete"), "Button");
                    GUI.Label(new Rect(openDropdown.x, openDropdown.y, openDropdown.width + deleteDropdown.width, openDropdown.height), "Operations");
                    GUILayout.Label("Examples");
                    GUILayout.FlexibleSpace();
                    GUILayout.Label("Custom Text:");
                    // Text typed here becomes the caption of each style's sample button.
                    customText = GUILayout.TextArea(customText);
                GUILayout.EndHorizontal();

                // Add a scroll view
                scrollView = GUILayout.BeginScrollView(scrollView);

                    GUILayout.BeginVertical();

                        // Loop through the styles in a tool bar
                        foreach (GUIStyle style in skin.customStyles)
                        {
                            GUILayout.BeginHorizontal();

                                // Name of the style
                                GUILayout.Label(style.name, GUILayout.Width(area.width * 0.2f));

                                // Operations on the style
                                if (GUILayout.Button("Duplicate"))
                                { }

                                if (GUILayout.Button("Delete"))
                                { }

                                // Examples of the style
                                GUILayout.Label("Label", style);
                                GUILayout.FlexibleSpace();
                                GUILayout.Box("Box", style);
                                GUILayout.FlexibleSpace();
                                GUILayout.Button(customText, style);
                                GUILayout.FlexibleSpace();
                                // Disabling the GUI greys out the next two samples; it is
                                // re-enabled before the row ends so the next row's buttons still
                                // respond.
                                GUI.enabled = false;
                                GUILayout.Box("Disabled Box", style);
                                GUILayout.FlexibleSpace();
                                GUILayout.Button("Disabled Button", style);
                                GUILayout.FlexibleSpace();
                                GUI.enabled = true;

                            GUILayout.EndHorizontal();
                        }
                    GUILayout.EndVertical();

                GUILayout.EndScrollView();
            GUILayout.EndVertical();
        GUILayout.EndArea();
    }

    /// <summary>
    /// Orders styles by name with the culture-sensitive two-argument string.Compare; serves as the
    /// Comparison that Array.Sort uses.
    /// </summary>
    int StyleComparer(GUIStyle x, GUIStyle y)
    {
        return string.Compare(x.name, y.name);
    }
}
