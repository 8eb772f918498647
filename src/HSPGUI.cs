/*
 * Holds the font sizes and the screen-relative layout helpers shared by every example screen.
 * ApplyResolution picks the static sizes once from the display resolution. PresetGUI pushes those
 * sizes into the global GUI skin at the start of each OnGUI and saves the previous ones, and
 * RestoreGUI puts them back at the end. Buttons, labels and text fields take their widths and
 * heights from the current screen size on each call, so the layout follows the screen without
 * further setup.
 */
using UnityEngine;

public class HSPGUI {
    
    /// <summary>
    /// These defaults stay in force when ApplyResolution matches none of its cases.
    /// </summary>
    public static int LabelFontSize = 15;
    public static int BoxFontSize = 20;
    public static int SelectionGridBoxFontSize = 13;
    public static int ButtonFontSize = 20;
    public static int TextAreaFontSize = 20;
    /// <summary>
    /// Divisor of the screen height used for button height, so a larger ratio gives shorter
    /// buttons. For example, 960 / 8 gives 120 pixels.
    /// </summary>
    public static int ButtonHeightRatio = 10;

    public static void ApplyResolution()
    {
        // Screen.currentResolution is the display's resolution, not the window's. The cases are
        // checked in order, and all but the first and last need exact sizes. So a landscape 480 x
        // 320 screen or a 400 x 700 screen matches none and keeps the defaults.
        Resolution resolution = Screen.currentResolution;
        
        int width = resolution.width;
        int height = resolution.height;
        // Needs both dimensions below the limits; for example, 300 x 500 fails this test and every
        // later one.
        if(width < 320 && height < 480)
        {
            LabelFontSize = 9;
            BoxFontSize = 12;
            SelectionGridBoxFontSize = 10;
            ButtonFontSize = 10;
            TextAreaFontSize = 12;
            ButtonHeightRatio = 12;
        }
        else if(width == 320 && height == 480)
        {
            // iPhone Prev. Gen./4 Gen. OS < 7
            LabelFontSize = 11;
            BoxFontSize = 14;
            SelectionGridBoxFontSize = 12;
            ButtonFontSize = 14;
            TextAreaFontSize = 14;
            ButtonHeightRatio = 12;
        }
        else if(width == 360 && height == 640)
        {
            // Optimus A : Optimus SOL
            LabelFontSize = 11;
            BoxFontSize = 15;
            SelectionGridBoxFontSize = 13;
            ButtonFontSize = 15;
            TextAreaFontSize = 15;
            ButtonHeightRatio = 11;
        }
        else if((width == 480 && height == 800) || (width == 480 && height == 854))
        {
            // Optimus it, Legend / Galaxy S2, iPhone 4 Gen. OS >= 7
            LabelFontSize = 11;
            BoxFontSize = 17;
            SelectionGridBoxFontSize = 15;
            ButtonFontSize = 17;
            TextAreaFontSize = 17;
            ButtonHeightRatio = 10;
        }
        else if(width == 540 && height == 960)
        {
            // Xperia acro P AP18, IS12S / Galaxy S3
            LabelFontSize = 12;
            BoxFontSize = 20;
            SelectionGridBoxFontSize = 17;
            ButtonFontSize = 25;
            TextAreaFontSize = 19;
            ButtonHeightRatio = 8;
        }
        else if(width >= 640 && height >= 960)
        {
            // iPhone Retina / AQUOS PHONE SH-07D
            LabelFontSize = 20;
            BoxFontSize = 20;
            SelectionGridBoxFontSize = 30;
            ButtonFontSize = 40;
            TextAreaFontSize = 20;
            ButtonHeightRatio = 6;
        }
    }
    
    public static void SetTextStyle( GUIStyle textStyle, Color color )
    {
        // Changes the given style in place, using a fixed size of 20 that ignores the
        // resolution-based fields.
        textStyle.fontSize = 20;
        textStyle.alignment = TextAnchor.UpperLeft;
        textStyle.wordWrap = true;
        textStyle.padding = new RectOffset( 10, 10, 10, 10 );
        textStyle.stretchHeight = true;
        textStyle.stretchWidth = false;
        textStyle.normal.textColor = color;
    }

    public static float MenuWidth
    {
        get
        {
            // Integer division happens before the result widens to float. For example, a 1080-wide
            // screen gives 560, which is 20 more than a button.
            return Screen.width / 2 + 20;
        }
    }

    static public bool Button( string buttonName )
    {
        // Buttons are half the screen wide. The height uses integer division by ButtonHeightRatio,
        // so 800 / 10 gives 80.
        return GUILayout.Button( buttonName, GUILayout.Width( Screen.width / 2 ), GUILayout.Height( Screen.height / ButtonHeightRatio ) );
    }

    static public void Label( string label )
    {
        GUILayout.Label( label, GUILayout.MinHeight( 30 ), GUILayout.Width( Screen.width / 4 ) );
    }

    static public void LabelAndTextField( string label, ref string text )
    {
        GUILayout.BeginHorizontal();

        GUILayout.Label( label, GUILayout.MinHeight( 30 ), GUILayout.Width( Screen.width / 4 ) );
        // TextField returns the edited text on every pass, and the ref parameter carries it back
        // into the caller's field.
        text = GUILayout.TextField( text, GUILayout.MinHeight( 30 ), GUILayout.MaxWidth( Screen.width / 4 ) );

        GUILayout.EndHorizontal();
    }

    static public int SelectionGrid( int selected, string[] texts, int xCount, params GUILayoutOption[] options )
    {
        // Grid cells draw with the button style, so its size is swapped for the grid. Afterwards
        // it is set to ButtonFontSize, not to whatever value it had before the call.
        GUI.skin.button.fontSize = SelectionGridBoxFontSize;
        selected = GUILayout.SelectionGrid( selected, texts, xCount, options );
        GUI.skin.button.fontSize = ButtonFontSize;

        return selected;
    }

    static public int LabelAndSelectionGrid( string label, int selected, string[] texts, int xCount, params GUILayoutOption[] options )
    {
        GUILayout.BeginHorizontal();

        Label(label);
        selected = SelectionGrid( selected, texts, xCount, options );

        GUILayout.EndHorizontal();

        return selected;
    }

    /// <summary>
    /// PresetGUI saves these and RestoreGUI writes them back. A second PresetGUI before RestoreGUI
    /// would overwrite them with sizes that were already changed.
    /// </summary>
    static public int OldLabelFontSize;
    static public int OldBoxFontSize;
    static public int OldButtonFontSize;
    static public int OldTextAreaFontSize;

    static public void PresetGUI()
    {
        // The selection grid needs no saved slot of its own, because it shares the button style.
        OldLabelFontSize = GUI.skin.label.fontSize;
        OldBoxFontSize = GUI.skin.box.fontSize;
        OldButtonFontSize = GUI.skin.button.fontSize;
        OldTextAreaFontSize = GUI.skin.textArea.fontSize;

        GUI.skin.label.fontSize = LabelFontSize;
        GUI.skin.box.fontSize = BoxFontSize;
        GUI.skin.button.fontSize = ButtonFontSize;
        GUI.skin.textArea.fontSize = TextAreaFontSize;
    }

    static public void RestoreGUI()
    {
        GUI.skin.label.fontSize = OldLabelFontSize;
        GUI.skin.box.fontSize = OldBoxFontSize;
        GUI.skin.button.fontSize = OldButtonFontSize;
        GUI.skin.textArea.fontSize = OldTextAreaFontSize;
    }
}
