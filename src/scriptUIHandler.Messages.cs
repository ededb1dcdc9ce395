/*
 * Runs the text box and the field menus: ShowMessage and ShowMessageWithChoices fill shared state
 * (the message pages, choices, answers, showMessage, messageComplete and tempCount), and callers
 * read it back through MessageComplete, GetChoiceReport, GetCurrentSelection, GetEntry and
 * EntryDone. Message text gets its placeholders from the words stored by RegisterPronoun and the
 * name from RegisterPlayerName, so those must be called before any message that uses them.
 * ToggleMenuSquare records framed-box rectangles in menuSquareCoords, and DrawMenuSquare paints
 * them with GUI.DrawTexture, which only draws inside OnGUI. The other methods copy party, egg and
 * farm box data from scriptMonsters into parallel arrays and open the field, egg and farm menus,
 * each setting a delay counter before input is read.
 */
using UnityEngine;

using UnityEngine.UI;
using UnityEngine.SceneManagement;

using UnityEngine.Networking;

using System.IO.Compression;

public partial class scriptUIHandler : MonoBehaviour
{
    /// <summary>
    /// Picks a framed box layout by name and records it. With addToBuffer the box goes in the next
    /// slot (menuSquareBuffer + 1), so several boxes can stack; otherwise it replaces slot 0. Each
    /// layout is a fraction of the current screen size: "normal" on 1920x1080 gives x1 24.96, y1
    /// 702, width 1752 and height 302.4.
    /// </summary>
    void ToggleMenuSquare(string type, bool addToBuffer = false)
    {
        Debug.Log(type);
        if (addToBuffer)
        {
            menuSquareBuffer++;
        }
        else 
        {
            menuSquareBuffer = 0;
        }
        // Set to -1 first, so a type that matches none of the names below is stored as -1 values
        // instead of the previous layout, and showDialogueBox keeps whatever value it had.
        x1 = -1;
        y1 = -1;
        horStretch = -1;
        verStretch = -1;
        shineLoc = -1;
        if (type == "normal")
        {
            x1 = Screen.width * 0.013f;
            y1 = Screen.height * 0.65f;
            horStretch = Screen.width * 0.9125f;
            verStretch = Screen.height * 0.28f;
            shineLoc = 0.8f;
            showDialogueBox = true;
        }
        if (type == "big")
        {
            x1 = Screen.width * 0.1f;
            y1 = Screen.height * 0.1f;
            horStretch = Screen.width * 0.75f;
            verStretch = Screen.height * 0.75f;
            shineLoc = 0.8f;
            showDialogueBox = true;
        }
        if (type == "leftHalf")
        {
            x1 = 0;
            y1 = 0;
            horStretch = Screen.width * 0.45f;
            verStretch = Screen.height * 0.937f;
            shineLoc = 0.8f;
            showDialogueBox = true;
        }
        if (type == "leftHalfThin")
        {
            x1 = 0;
            y1 = 0;
            horStretch = Screen.width * 0.35f;
            verStretch = Screen.height * 0.94f;
            shineLoc = 0.8f;
            showDialogueBox = true;
        }
        if (type == "rightHalf")
        {
            x1 = Screen.width * 0.5f;
            y1 = 0;
            horStretch = Screen.width * 0.45f;
            verStretch = Screen.height * 0.937f;
            shineLoc = 0.8f;
            showDialogueBox = true;
        }
        if (type == "full")
        {
            x1 = 0f;
            y1 = 0f;
            horStretch = Screen.width * 0.95f;
            verStretch = Screen.height * 0.937f;
            shineLoc = 0.8f;
            showDialogueBox = true;
        }
        if (type == "topHalf")
        {
            x1 = 0f;
            y1 = 0f;
            horStretch = Screen.width * 0.95f;
            verStretch = Screen.height * 0.4685f;
            shineLoc = 0.8f;
            showDialogueBox = true;
        }
        if (type == "bottomHalf")
        {
            x1 = 0f;
            y1 = Screen.height * 0.5f;
            horStretch = Screen.width * 0.95f;
            verStretch = Screen.height * 0.438f;
            shineLoc = 0.8f;
            showDialogueBox = true;
        }
        // "off" hides the box and sets the buffer to -1. That skips the store below and makes
        // DrawMenuSquare draw nothing, because no order of 0 or more is <= -1. The next call
        // without addToBuffer sets the buffer back to 0.
        if (type == "off")
        {
            x1 = 0;
            y1 = 0;
            horStretch = 0;
            verStretch = 0;
            shineLoc = 0.8f;
            showDialogueBox = false;
            menuSquareBuffer = -1;
        }
        // Writes x, y, width, height and the shine fraction at offsets 0 to 4 from
        // menuSquareBuffer * 4. DrawMenuSquare reads the same offsets for its order.
        if (menuSquareBuffer > -1)
        {
            menuSquareCoords[menuSquareBuffer * 4] = x1;
            menuSquareCoords[menuSquareBuffer * 4 + 1] = y1;
            menuSquareCoords[menuSquareBuffer * 4 + 2] = horStretch;
            menuSquareCoords[menuSquareBuffer * 4 + 3] = verStretch;
            menuSquareCoords[menuSquareBuffer * 4 + 4] = shineLoc;
        }
    }

    /// <summary>
    /// Paints the box in slot order as a nine-part frame. The corners use sprites 0, 2, 6 and 8,
    /// the top and bottom edges use 1 and 7, the left and right edges use 3 and 5, and the fill
    /// uses 4. Slots above menuSquareBuffer are skipped, so a box shows only after ToggleMenuSquare
    /// has filled its slot. Later calls paint over earlier ones.
    /// </summary>
    void DrawMenuSquare(int order)
    {
        if (showDialogueBox && order <= menuSquareBuffer)
        {
            // Top row. The corner is sized by GetDrawRatioWidth and GetDrawRatioHeight against the
            // screen. The top edge starts four sprite-0 widths to the right and stretches over 97%
            // of the box width. The right corner sits at x + width.
            GUI.DrawTexture(new Rect(menuSquareCoords[order * 4], menuSquareCoords[order * 4 + 1], GetDrawRatioWidth(menuSquareSprites[0].width) * Screen.width, GetDrawRatioHeight(menuSquareSprites[0].height) * Screen.height), menuSquareSprites[0]);
            GUI.DrawTexture(new Rect(menuSquareCoords[order * 4] + (menuSquareSprites[0].width) * 4f, menuSquareCoords[order * 4 + 1], menuSquareCoords[order * 4 + 2] * 0.97f, GetDrawRatioHeight(menuSquareSprites[0].height) * Screen.height), menuSquareSprites[1]);
            GUI.DrawTexture(new Rect(menuSquareCoords[order * 4] + menuSquareCoords[order * 4 + 2], menuSquareCoords[order * 4 + 1], GetDrawRatioWidth(menuSquareSprites[2].width) * Screen.width, GetDrawRatioHeight(menuSquareSprites[2].height) * Screen.height), menuSquareSprites[2]);

            // The side edges start four sprite-0 heights below the top and run 96% of the box
            // height. The right edge is drawn 5.9 sprite-0 widths wide.
            GUI.DrawTexture(new Rect(menuSquareCoords[order * 4], menuSquareCoords[order * 4 + 1] + menuSquareSprites[0].height * 4f, menuSquareSprites[0].width * 4f, menuSquareCoords[order * 4 + 3] * 0.96f), menuSquareSprites[3]);
            GUI.DrawTexture(new Rect(menuSquareCoords[order * 4] + menuSquareCoords[order * 4 + 2], menuSquareCoords[order * 4 + 1] + menuSquareSprites[0].height * 4f, menuSquareSprites[0].width * 5.9f, menuSquareCoords[order * 4 + 3] * 0.96f), menuSquareSprites[5]);

            // The bottom row repeats the top row's layout at y + height.
            GUI.DrawTexture(new Rect(menuSquareCoords[order * 4], menuSquareCoords[order * 4 + 1] + menuSquareCoords[order * 4 + 3], GetDrawRatioWidth(menuSquareSprites[6].width) * Screen.width, GetDrawRatioHeight(menuSquareSprites[6].height) * Screen.height), menuSquareSprites[6]);
            GUI.DrawTexture(new Rect(menuSquareCoords[order * 4] + (menuSquareSprites[0].width) * 4f, menuSquareCoords[order * 4 + 1] + menuSquareCoords[order * 4 + 3], menuSquareCoords[order * 4 + 2] * 0.97f, GetDrawRatioHeight(menuSquareSprites[8].height) * Screen.height), menuSquareSprites[7]);
            GUI.DrawTexture(new Rect(menuSquareCoords[order * 4] + menuSquareCoords[order * 4 + 2], menuSquareCoords[order * 4 + 1] + menuSquareCoords[order * 4 + 3], GetDrawRatioWidth(menuSquareSprites[8].width) * Screen.width, GetDrawRatioHeight(menuSquareSprites[8].height) * Screen.height), menuSquareSprites[8]);

            // The shine sits at the top of the box, at the shine fraction of the box's right-edge
            // x. For the normal layout on 1920x1080 that is 0.8 * (24.96 + 1752) = 1421.568. It is
            // drawn before the fill, so the fill covers it wherever they overlap.
            GUI.DrawTexture(new Rect(menuSquareCoords[order * 4 + 4] * (menuSquareCoords[order * 4] + menuSquareCoords[order * 4 + 2]), menuSquareCoords[order * 4 + 1], menuSquareShine.width * 4f, menuSquareShine.height * 4f), menuSquareShine);

            // The fill is drawn last. It is inset by four sprite-0 widths and heights from the
            // top-left corner and sized to 96% of the box.
            GUI.DrawTexture(new Rect(menuSquareCoords[order * 4] + menuSquareSprites[0].width * 4f, menuSquareCoords[order * 4 + 1] + menuSquareSprites[0].height * 4f, menuSquareCoords[order * 4 + 2] * 0.96f, menuSquareCoords[order * 4 + 3] * 0.96f), menuSquareSprites[4]);
        }
    }
    /// <summary>
    /// Stores the name that ShowMessageDeep puts in place of %n and ShowMessageWithChoices puts in
    /// place of %p.
    /// </summary>
    public void RegisterPlayerName(string p)
    {
        playerName = p;
    }
    /// <summary>
    /// Sets the words that ShowMessageDeep puts in place of %s, %m, %e, %f, %q, %j, %y, %z, %o, %r,
    /// %p and %a. 0 gives the he forms, 1 the she forms and 2 the they forms. Any other value
    /// stores pronounIndex but keeps the words from the previous call, or whatever the fields held
    /// before the first call.
    /// </summary>
    public void RegisterPronoun(int i)
    {
        pronounIndex = i;
        if (i == 0)
        {
            sSymbol = "his";
            mSymbol = "him";
            eSymbol = "he";
            fSymbol = "he's";
            qSymbol = "boy";
            jSymbol = "a boy";
            ySymbol = "son";
            zSymbol = "he was";
            oSymbol = "guy";
            rSymbol = "man";
            pSymbol = "brother";
            aSymbol = "himself";
        }
        if (i == 1)
        {
            sSymbol = "her";
            mSymbol = "her";
            eSymbol = "she";
            fSymbol = "she's";
            qSymbol = "girl";
            jSymbol = "a girl";
            ySymbol = "daughter";
            zSymbol = "she was";
            oSymbol = "gal";
            rSymbol = "woman";
            pSymbol = "sister";
            aSymbol = "herself";
        }
        if (i == 2)
        {
            sSymbol = "their";
            mSymbol = "them";
            eSymbol = "they";
            fSymbol = "they're";
            qSymbol = "kid";
            jSymbol = "someone";
            ySymbol = "child";
            zSymbol = "they were";
            oSymbol = "kid";
            rSymbol = "one";
            pSymbol = "sibling";
            aSymbol = "themselves";
        }
    }
    /// <summary>
    /// Only writes a log line; no font is changed here.
    /// </summary>
    public void TogglePKFont(bool t)
    {
        if (t)
        {
            Debug.Log("Set Philosopher's Font");
        }
        else
        {
            Debug.Log("Set standard font");
        }
    }
    /// <summary>
    /// Hides every multi-choice button set before showing a plain message, so choices from an
    /// earlier question don't stay on screen. The player is always halted, and stays halted after
    /// the message unless freePlayer is given as true.
    /// </summary>
    public void ShowMessage(string m, bool freePlayer = false, string speaker = "", bool aScroll = false)
    {
        for (int i = 0; i < textBox3Choice.Length; i++)
        {
            textBox3Choice[i].SetActive(false);
        }
        for (int i = 0; i < textBox5Choice.Length; i++)
        {
            textBox5Choice[i].SetActive(false);
        }
        for (int i = 0; i < textBox3ChoiceWide.Length; i++)
        {
            textBox3ChoiceWide[i].SetActive(false);
        }
        for (int i = 0; i < textBox5ChoiceWide.Length; i++)
        {
            textBox5ChoiceWide[i].SetActive(false);
        }
            ShowMessageDeep(m, freePlayer, speaker, aScroll, false);
    }
    /// <summary>
    /// Does the work behind ShowMessage in four passes: substitutes placeholders, cuts off a
    /// trailing action, splits the rest into pages, then sets the state the text box runs on.
    /// allowWalk true skips halting the player; the public ShowMessage always passes false.
    /// </summary>
    public void ShowMessageDeep(string m, bool freePlayer, string speaker, bool aScroll, bool allowWalk)
    {
        autoScroll = aScroll;
        messageScroll = 0f;

        textBox.GetComponent<TMPro.TextMeshPro>().pageToDisplay = 1;

        // %n is replaced before the pronoun codes. Replace is case-sensitive, so only the
        // lowercase codes are substituted.
        m = m.Replace("%n", playerName);
        m = m.Replace("%s", sSymbol);
        m = m.Replace("%m", mSymbol);
        m = m.Replace("%e", eSymbol);
        m = m.Replace("%f", fSymbol);
        m = m.Replace("%q", qSymbol);
        m = m.Replace("%y", ySymbol);
        m = m.Replace("%z", zSymbol);
        m = m.Replace("%o", oSymbol);
        m = m.Replace("%j", jSymbol);
        m = m.Replace("%r", rSymbol);
        m = m.Replace("%p", pSymbol);
        m = m.Replace("%a", aSymbol);
        // The verbatim @"\r" is the two characters backslash and r as typed in text data; the next
        // line removes real carriage returns.
        m = m.Replace(@"\r", string.Empty);
        m = m.Replace("\r", string.Empty);

        speakerString = speaker;

        //ACTION ANALYSIS
        char[] characters = m.ToCharArray();
        m = string.Empty;
        // A new array on each call, so the previous message's actions are dropped; slots that get
        // no value stay null.
        actions = new string[10];

        // The first '+' starts an action. It and every character after it, including any later
        // '+', are kept out of the shown text and collected in tempAction. On the last character
        // the action is stored as two entries: actions[0] is (position of '+' - 11) as text and
        // actions[1] is the collected characters, so at most one action is kept. For
        // "Hello+shake", '+' is at index 5, giving actions[0] "-6", actions[1] "shake" and m
        // "Hello". A '+' as the very last character records no action.
        int actionInit = -1;
        int actionCounter = 0;
        string tempAction = string.Empty;
        for (int i = 0; i < characters.Length; i++)
        {
            bool inputCharacter = true;
            if (i < characters.Length)
            {
                if (actionInit != -1)
                {
                    tempAction += characters[i];
                    inputCharacter = false;
                }
                if (actionInit != -1 && i == characters.Length - 1)
                {
                    actions[actionCounter] = (actionInit - 11 * (actionCounter + 1)).ToString();
                    actionCounter++;
                    actions[actionCounter] = tempAction;
                    tempAction = string.Empty;
                    actionInit = -1;
                }
                if (characters[i].ToString() == "+" && actionInit == -1)
                {
                    actionInit = i;
                    inputCharacter = false;
                }
                if (inputCharacter)
                {
                    m += characters[i];
                }
            }
        }

        //TEXT ANALYSIS
        int c = 0;
        // Splits m into pages in tempAnalysis. '#' forces a break only when the current page has
        // text, so "##" or a leading '#' never makes an empty page. Spaces at the start of a page
        // are dropped. Past 40 characters a '.' ends the page, and past 90 a space ends it; the
        // ending character stays on that page. For example, a 45-character sentence ending in '.'
        // fills one page and the following text starts the next.
        int xWidth = 0;
       
        // Holds at most 100 pages; text that breaks into more than 100 throws
        // IndexOutOfRangeException.
        string[] tempAnalysis = new string[100];
       
        for (int i = 0; i < m.Length; i++)
        {
            if (m[i].ToString() == "#")
            {
                if (xWidth > 0)
                {
                    c++;
                    xWidth = 0;
                }
            }
            else
            {
                if (xWidth > 0 || m[i].ToString() != " ")
                {
                    tempAnalysis[c] += m[i];
                    xWidth++;
                }
                if (xWidth > 40)
                {
                    if (m[i].ToString() == ".")
                    {
                        c++;
                        xWidth = 0;
                    }
                }
                if (xWidth > 90)
                {
                    if (m[i].ToString() == " ")
                    {
                        c++;
                        xWidth = 0;
                    }
                }
            }
        }

        //MESSAGE ASSIGN
        string[] message = new string[c + 1];
        // Copies pages 0 to c. If the text is empty or ends right after a break, the last page was
        // never written and stays null.
        for (int i = 0; i < message.Length; i++)
        {
            message[i] = tempAnalysis[i];
        }

        //END ANALYSIS
        this.message = message;
        showMessage = true;
        // messageIndex 0 and messageComplete false restart paging for this message, so a caller
        // polling MessageComplete sees false until it ends.
        messageIndex = 0;
        messageComplete = false;
        if (!allowWalk)
        {
            player.GetComponent<scriptOWPlayer>().Halt();
        }
        inputDelay = 0.2f;

        choices = false;
        paused = false;

        animCount = 0f;

        freePlayerPostMessage = freePlayer;

        textBoxBG.SetActive(true);
        textBox.SetActive(true);

        textBox.GetComponent<TMPro.TextMeshPro>().SetText(string.Empty);

        // The speaker box is only switched on here; SetMessageComplete is what hides it again.
        if (speaker != string.Empty)
        {
            textBoxSpeakerBG.SetActive(true);
            textBoxSpeaker.SetActive(true);
            textBoxSpeaker.GetComponent<TMPro.TextMeshPro>().SetText(speakerString);
        }

        chosenStyle.label.alignment = TextAnchor.UpperLeft;

        // Runs after all state is set. It receives the array built above, whose entries are all
        // null when the text had no '+'.
        RunTextActions(actions);
    }
    /// <summary>
    /// Joins the parts with nothing between them, so any spacing must be inside the parts, then
    /// passes the result to the string overload. The speakerString set here is set again in
    /// ShowMessageDeep.
    /// </summary>
    public void ShowMessage(string[] m, bool freePlayer = false, string speaker = "", bool aScroll = false)
    {
        string str = string.Empty;
        speakerString = speaker;
        for (int i = 0; i < m.Length; i++)
        {
            str += m[i];
        }
        ShowMessage(str, freePlayer, speaker, aScroll);
    }

    /// <summary>
    /// Shows the question pages q as given, with no page splitting, and an answer set. Only a[0] is
    /// read here, split on '|' into the labels; the whole of a is kept in answers. The number of
    /// labels picks the button layout and overrides w: more than 2 gives the three-button set and
    /// more than 4 the five-button set, each in its wide form when the first label is longer than 8
    /// characters. With 2 or fewer labels w is used, and the default 0 shows one prompt with the
    /// first label followed by " &gt;".
    /// </summary>
    public void ShowMessageWithChoices(string[] q, string[] a, float w = 0)
    {
        // Rewrites the caller's array entries in place; only these six codes are substituted.
        for (int i = 0; i < q.Length; i++)
        {
            q[i] = q[i].Replace("%p", playerName);
            q[i] = q[i].Replace("%s", sSymbol);
            q[i] = q[i].Replace("%m", mSymbol);
            q[i] = q[i].Replace("%e", eSymbol);
            q[i] = q[i].Replace("%f", fSymbol);
            q[i] = q[i].Replace("%q", qSymbol);
        }

        message = q;
        showMessage = true;
        
        choiceReport = string.Empty;

        messageIndex = 0;
        messageComplete = false;
        player.GetComponent<scriptOWPlayer>().Halt();
        freePlayerPostMessage = false;
        inputDelay = 0.2f;

        choices = true;
        answers = a;
        choiceWidth = w;

        // "Red|Green|Blue" gives 3 labels with a 3-character first one, so choiceWidth is 1.
        // "Strawberry|Kiwi|Fig|Plum|Lime" gives 5 labels with a 10-character first one, so it is
        // 4.
        string[] answerBreakdown = a[0].Split(new string[] { "|" }, System.StringSplitOptions.None);
        if (answerBreakdown.Length > 2)
        {
            choiceWidth = 1f;
            if (answerBreakdown[0].Length > 8)
            {
                choiceWidth = 2f;
            }
        }
        if (answerBreakdown.Length > 4)
        {
            
            choiceWidth = 3f;
            if (answerBreakdown[0].Length > 8)
            {
                choiceWidth = 4f;
            }
        }

        animCount = 0f;
        // tempCount 0 is the highlighted answer that GetCurrentSelection reports, which is why
        // index 0 is drawn white below and the rest grey.
        tempCount = 0;
    
        textBoxBG.SetActive(true);
        textBox.SetActive(true);

        textBox.GetComponent<TMPro.TextMeshPro>().SetText(string.Empty);
        chosenStyle.label.alignment = TextAnchor.UpperLeft;

        // Every button set is hidden first, so only the set chosen below is visible.
        for (int i = 0; i < textBox3Choice.Length; i++)
        {
            textBox3Choice[i].SetActive(false);
        }
        for (int i = 0; i < textBox5Choice.Length; i++)
        {
            textBox5Choice[i].SetActive(false);
        }
        for (int i = 0; i < textBox3ChoiceWide.Length; i++)
        {
            textBox3ChoiceWide[i].SetActive(false);
        }
        for (int i = 0; i < textBox5ChoiceWide.Length; i++)
        {
            textBox5ChoiceWide[i].SetActive(false);
        }

        if (choiceWidth == 0)
        {
            textBoxSimpleChoice.SetActive(true);
            textBoxSimpleChoiceBG.SetActive(true);
            textBoxSimpleChoice.GetComponent<TMPro.TextMeshPro>().SetText(answerBreakdown[0] + " >");

        }
        // Each button takes the label at its own index, so a[0] needs at least as many labels as
        // the chosen set has buttons.
        if (choiceWidth == 1)
        {
            for (int i = 0; i < textBox3Choice.Length; i++)
            {
                textBox3Choice[i].SetActive(true);

                textBox3Choice[i].GetComponent<TMPro.TextMeshPro>().SetText(answerBreakdown[i]);
                if (i != 0)
                {
                    Color renderColor = new Color(0.7f, 0.7f, 0.7f, 1);
                    textBox3Choice[i].GetComponentInChildren<SpriteRenderer>().color = renderColor;
                }
                else
                {
                    textBox3Choice[i].GetComponentInChildren<SpriteRenderer>().color = Color.white;
                }
            }


        }
        if (choiceWidth == 2)
        {
            for (int i = 0; i < textBox3ChoiceWide.Length; i++)
            {
                textBox3ChoiceWide[i].SetActive(true);

                textBox3ChoiceWide[i].GetComponent<TMPro.TextMeshPro>().SetText(answerBreakdown[i]);
                if (i != 0)
                {
                    Color renderColor = new Color(0.7f, 0.7f, 0.7f, 1);
                    textBox3ChoiceWide[i].GetComponentInChildren<SpriteRenderer>().color = renderColor;
                }
                else
                {
                    textBox3ChoiceWide[i].GetComponentInChildren<SpriteRenderer>().color = Color.white;
                }
            }


        }
            if (choiceWidth == 3)
            {
                for (int i = 0; i < textBox5Choice.Length; i++)
                {
                    textBox5Choice[i].SetActive(true);

                    textBox5Choice[i].GetComponent<TMPro.TextMeshPro>().SetText(answerBreakdown[i]);
                    if (i != 0)
                    {
                        Color renderColor = new Color(0.7f, 0.7f, 0.7f, 1);
                        textBox5Choice[i].GetComponentInChildren<SpriteRenderer>().color = renderColor;
                    }
                    else
                    {
                        textBox5Choice[i].GetComponentInChildren<SpriteRenderer>().color = Color.white;
                    }
                }
            }
            if (choiceWidth == 4)
            {
                for (int i = 0; i < textBox5ChoiceWide.Length; i++)
                {
                    textBox5ChoiceWide[i].SetActive(true);

                    textBox5ChoiceWide[i].GetComponent<TMPro.TextMeshPro>().SetText(answerBreakdown[i]);
                    if (i != 0)
                    {
                        Color renderColor = new Color(0.7f, 0.7f, 0.7f, 1);
                        textBox5ChoiceWide[i].GetComponentInChildren<SpriteRenderer>().color = renderColor;
                    }
                    else
                    {
                        textBox5ChoiceWide[i].GetComponentInChildren<SpriteRenderer>().color = Color.white;
                    }
                }
            }
    }

    public bool MessageComplete()
    {
        return messageComplete;
    }

    public void SetMessageIncomplete()
    {
        Debug.Log("Setting message to incomplete");
        messageComplete = false;
    }

    /// <summary>
    /// Passes the material m unless scriptPlatform reports "mac", in which case the overload
    /// without a material is used. r is the screen rect, r2 the source rect within t, and a to d
    /// the left, right, top and bottom border sizes.
    /// </summary>
    public void DrawWithMaterial(Rect r, Texture t, Rect r2, int a, int b, int c, int d, Material m)
    {
        if (GetComponent<scriptPlatform>().GetPlatform() == "mac")
        {
            Graphics.DrawTexture(r, t, r2, a, b, c, d);
        }
        else
        {
            Graphics.DrawTexture(r, t, r2, a, b, c, d, m);
        }
    }

    /// <summary>
    /// Marks the message complete for callers polling MessageComplete and hides the text, speaker
    /// and simple-choice boxes. The three- and five-button sets stay visible until ShowMessage or
    /// ShowMessageWithChoices hides them.
    /// </summary>
    public void SetMessageComplete()
    {
        messageComplete = true;
        textBox.SetActive(false);
        textBoxBG.SetActive(false);

        textBoxSpeaker.SetActive(false);
        textBoxSpeakerBG.SetActive(false);

        textBoxSimpleChoice.SetActive(false);
        textBoxSimpleChoiceBG.SetActive(false);
    }

    public string GetChoiceReport()
    {
        return choiceReport;
    }

    /// <summary>
    /// Opens typed entry under the prompt p in the text box. Update collects the typed characters
    /// and ends the entry on enter once something is typed; the entry is kept for GetEntry after
    /// that.
    /// </summary>
    public void ToggleTextEntry(string p)
    {
        showString = p;
        entry = string.Empty;
        entryDone = false;
        textEntry = true;
        // showMessage and messageComplete are cleared for the entry. pageToDisplay 1 and
        // maxVisibleCharacters 99999 remove any page or character limit left on the text box, so
        // the prompt shows in full.
        showMessage = false;
        messageComplete = false;
        textBoxBG.SetActive(true);
        textBox.SetActive(true);
        textBoxSpeaker.SetActive(false);
        textBoxSpeakerBG.SetActive(false);
        textBox.GetComponent<TMPro.TextMeshPro>().pageToDisplay = 1;
        textBox.GetComponent<TMPro.TextMeshPro>().maxVisibleCharacters = 99999;
    }

    public string GetEntry()
    {
        return entry;
    }

    public bool EntryDone()
    {
        return entryDone;
    }

    /// <summary>
    /// Index of the highlighted answer; ShowMessageWithChoices resets it to 0.
    /// </summary>
    public int GetCurrentSelection()
    {
        return tempCount;
    }

    /// <summary>
    /// Fills parallel arrays, one entry per party slot, from the scriptMonsters on global. A slot
    /// whose identifier is negative or not below list.Length keeps the defaults: null name, sprite
    /// and palette, and 0 for level and both HP values. Current HP below 0 is stored as 0, and
    /// partyOHP holds InstanceToHP. A palette ID of -1 gives a null palette.
    /// </summary>
    void GetPartyInfo()
    {
        identifiers = global.GetComponent<scriptMonsters>().GetPartyMonsters();
        partyNames = new string[identifiers.Length];
        partyAttr = new Sprite[identifiers.Length];
        partyPal = new Texture2D[identifiers.Length];
        partyLvl = new int[identifiers.Length];
        partyHP = new int[identifiers.Length];
        partyOHP = new double[identifiers.Length];
        for (int i = 0; i < identifiers.Length; i++)
        {
            if (identifiers[i] > -1 && identifiers[i] < global.GetComponent<scriptMonsters>().list.Length)
            {
                partyNames[i] = global.GetComponent<scriptMonsters>().InstanceToName(identifiers[i]);
                partyAttr[i] = global.GetComponent<scriptMonsters>().InstanceToSprite(identifiers[i]);
                if (global.GetComponent<scriptMonsters>().InstanceToPaletteID(identifiers[i]) != -1)
                {
                    partyPal[i] = global.GetComponent<scriptMonsters>().dPalettes[global.GetComponent<scriptMonsters>().InstanceToPaletteID(identifiers[i])];
                }
                else
                {
                    partyPal[i] = null;
                }
                partyLvl[i] = global.GetComponent<scriptMonsters>().InstanceToLvl(identifiers[i]);
                partyHP[i] = global.GetComponent<scriptMonsters>().InstanceToCurrentHP(identifiers[i]);
                if (partyHP[i] < 0)
                {
                    partyHP[i] = 0;
                }
                partyOHP[i] = global.GetComponent<scriptMonsters>().InstanceToHP(identifiers[i]);
            }
        }
    }

    /// <summary>
    /// Counts the entries longer than one character as eggs and sizes eggs, eggSprites, eggPals,
    /// eggAges and eggHatching to that count. Each egg string is split on '|' and its first 25
    /// fields are copied, so it must have at least 25. The raw list comes from scriptMonsters on
    /// global, while the sprite, palette and timer lookups use the scriptMonsters on this object.
    /// No egg starts out hatching, and eggHatchingId is -1.
    /// </summary>
    void GetEggInfo()
    {
        int eggsId = 0;
        string[] rawEggs = global.GetComponent<scriptMonsters>().GetEggs();
        for (int i = 0; i < rawEggs.Length; i++)
        {
            if (rawEggs[i].Length > 1)
            {
                eggsId++;
            }
        }


        string[,] eggs = new string[eggsId, 25];
        eggSprites = new Sprite[eggsId];
        eggPals = new Texture2D[eggsId];
        eggAges = new int[eggsId];
        eggHatching = new bool[eggsId];
        eggHatchingId = -1;
        for (int i = 0; i < eggs.GetLength(0); i++)
        {
            if (rawEggs[i].Length > 1)
            {
                string[] insertThis = rawEggs[i].Split(new string[] { "|" }, System.StringSplitOptions.None);
                for (int j = 0; j < eggs.GetLength(1); j++)
                {
                    eggs[i, j] = insertThis[j];
                }
                // The first three characters of field 10 are parsed and written back as three
                // digits, so " 42" becomes 42 and then "042"; a non-number there throws
                // FormatException. Field 11 is the palette index.
                eggSprites[i] = GetComponent<scriptMonsters>().IndexToEggSprite(int.Parse(eggs[i, 10].Substring(0, 3)).ToString("000"));
                eggPals[i] = GetComponent<scriptMonsters>().IndexToPalette(int.Parse(eggs[i, 11]));
                // The timer is looked up by the loop position i, not by a field of the egg.
                eggAges[i] = GetComponent<scriptMonsters>().IndexToEggTimer(i);
                eggHatching[i] = false;
            }
        }
        this.eggs = eggs;
    }

    /// <summary>
    /// Opens the incubator with the eggs read fresh, sliding in from below. OnGUI hands a due egg
    /// to the egg arena once the delay has run out.
    /// </summary>
    public void ToggleEggMenu(bool t)
    {
        // Closing only clears showEggMenu; the egg arrays stay loaded until the next open.
        showEggMenu = t;
        if (t)
        {
            GetEggInfo();
            showEggClosing = false;
            showEggTimer = 1;
            monSubMenu = false;
            monSubMenu2 = false;
            menuDelayCount = 0.5f;
        }
    }

    /// <summary>
    /// Opens the field menu with the entries the player has: party, notebook (once
    /// flagNotebookGot is set), save, items (once flagGotBackpack is set), eggs, cards, net,
    /// settings, tutorial, close and quit. Each entry's icon is mmIcons[id] and its description
    /// is entry id of one "|" text entry. The fade starts from 0, so input waits until it passes
    /// 0.9 and the press that opened the menu cannot close it.
    /// </summary>
    public void ToggleOWMenu()
    {
        // Without the notebook and the backpack the menu holds 9 options: ids 0, 2 and 4 to 10.
        // showOWMenuOpts maps each shown position to its fixed id, and descrip is indexed by that
        // id, not by the position.
        string[] descrip = global.GetComponent<scriptNPCData>().KeyToText("?000558").Split(new string[] { "|" }, System.StringSplitOptions.None);
        int[] opts = new int[11];
        int count = 0;
        for (int i = 0; i < 11; i++)
        {
            if (i == 1 && !global.GetComponent<scriptEventBools>().GetValue("flagNotebookGot"))
            {
                continue;
            }
            if (i == 3 && !global.GetComponent<scriptEventBools>().GetValue("flagGotBackpack"))
            {
                continue;
            }
            opts[count] = i;
            count++;
        }
        showOWMenuOpts = new int[count];
        showOWMenuOptsDescrip = new string[count];
        for (int i = 0; i < count; i++)
        {
            showOWMenuOpts[i] = opts[i];
            showOWMenuOptsDescrip[i] = descrip[opts[i]];
        }
        showOWMenu = true;
        closing = false;
        fadeHold = 0;
        menuCount = 0;
        moveHandPos = Vector2.zero;
        menuDelayCount = 0.2f;
        // The player stays halted until an option frees it. Close (9) calls Free, and save frees
        // the player after its message is read.
        player.GetComponent<scriptOWPlayer>().Halt();
    }

    /// <summary>
    /// Runs the option with the fixed id, not its position in the shown list, after closing the
    /// menu. Ids outside 0 to 10 only close the menu and reset the delay. The 0.4 delay at the end
    /// applies to every id and replaces the 0.2 that settings and tutorial set.
    /// </summary>
    void ToggleOWMenuOption(int id)
    {
        showOWMenu = false;
        if (id == 0)
        {
            TogglePartySelect(false, false, -1);
        }
        if (id == 1)
        {
            ToggleNotebook(true);
        }
        // Save hides the menu square and shows the confirmation with freePlayer true, so the
        // player can walk again once it is read.
        if (id == 2)
        {
            GetComponent<scriptSaveFileHandler>().Save();
            ToggleMenuSquare("off", false);
            player.GetComponent<scriptOWPlayer>().Halt();
            ShowMessage("Save completed successfully!", true, string.Empty, false);
        }
        if (id == 3)
        {
            ToggleInventory(false, false, false);
        }
        if (id == 4)
        {
            ToggleEggMenu(true);
        }
        if (id == 5)
        {
            // Cards go through the scriptUIHandler on global, not this component.
            global.GetComponent<scriptUIHandler>().ToggleCardCollection();
        }
        if (id == 6)
        {
            // Net opens the NetClient and switches the day/night cycle to day before hiding the
            // menu square.
            GetComponent<NetClient>().Toggle(true, false);
            GetComponent<scriptDayNightCycle>().MakeDay();
            ToggleMenuSquare("off", false);
        }
        if (id == 7)
        {
            global.GetComponent<scriptJukebox>().PlaySFX("sfxSwitch1");
            menuDelayCount = 0.2f;
            menuCount = 0;
            showOWMenu = false;
            ToggleMenuSquare("off", false);
            ToggleSettingsMenu();
        }
        if (id == 8)
        {
            global.GetComponent<scriptJukebox>().PlaySFX("sfxSwitch1");
            menuDelayCount = 0.2f;
            menuCount = 0;
            showOWMenu = false;
            ToggleMenuSquare("off", false);
            ToggleTutorialMenu();
        }
        if (id == 9)
        {
            showOWMenu = false;
            player.GetComponent<scriptOWPlayer>().Free();
            global.GetComponent<scriptJukebox>().PlaySFX("sfxSwitch1");
        }
        if (id == 10)
        {
            showOWMenu = false;
            global.GetComponent<scriptJukebox>().PlaySFX("sfxSwitch1");
            // Application.Quit does nothing inside the Unity editor.
            Application.Quit();
        }
        menuDelayCount = 0.4f;
        menuCount = 0;
    }

    /// <summary>
    /// Loads farm box boxNum into 16 slots for the farm screen. First, every monster with box id -1
    /// that is not in the party, breeding or fusion list is given GetNextBoxID, so none is left
    /// outside all boxes. Then up to 16 monsters in box boxNum are gathered in instance order; any
    /// beyond 16 are not shown. boxNum -1 matches nothing, because -1 is excluded, and a negative
    /// boxNum gives every button box id 0.
    /// </summary>
    public void GetFarmInfo(int boxNum)
    {
        showFarmMonsterSelect = true;
        identifiers2 = global.GetComponent<scriptMonsters>().list;
        farmSelectedMonsterId = -1;
        if (showFarmMonsterCurBox < 0)
        {
            showFarmMonsterCurBox = 0;
        }

        int[] temp2 = new int[0];
        farmIndexes = new int[16];
        farmNames = new string[16];
        farmSprites = new Sprite[16];
        farmAttr = new string[16];
        farmPal = new Texture2D[16];
        farmLvl = new int[16];
        farmCrownId = new int[16];
        int[] boxIds2 = GetComponent<scriptMonsters>().boxIds;
        int[] breeding2 = GetComponent<scriptMonsters>().breeding;
        int[] fusion2 = GetComponent<scriptMonsters>().fusion;
        int[] party2 = GetComponent<scriptMonsters>().party;
        for (int i = 0; i < boxIds2.Length; i++)
        {
            if (boxIds2[i] == -1)
            {
                bool wasFound = false;
                for (int j = 0; j < party2.Length; j++)
                {
                    if (party2[j] == i)
                    {
                        wasFound = true;
                    }
                }
                for (int j = 0; j < breeding2.Length; j++)
                {
                    if (breeding2[j] == i)
                    {
                        wasFound = true;
                    }
                }
                for (int j = 0; j < fusion2.Length; j++)
                {
                    if (fusion2[j] == i)
                    {
                        wasFound = true;
                    }
                }
                if (!wasFound)
                {
                    GetComponent<scriptMonsters>().InstanceSetBoxID(i, GetComponent<scriptMonsters>().GetNextBoxID());
                }
            }
        }
        // Every button is cleared first, so slots with no monster show empty.
        for (int i = 0; i < farmListButtons.Length; i++)
        {
            farmListButtons[i].GetComponent<scriptFarmButton>().SetMonster(-1);
            if (boxNum >= 0)
            {
                farmListButtons[i].GetComponent<scriptFarmButton>().boxId = boxNum;
            }
            else
            {
                farmListButtons[i].GetComponent<scriptFarmButton>().boxId = 0;
            }
        }
        farmBoxIds = new int[1, 16];
        for (int j = 0; j < farmBoxIds.GetLength(1); j++)
        {
            farmBoxIds[0, j] = -1;
        }
        int p = 0;
        for (int i = 0; i < identifiers2.Length; i++)
        {
            if (GetComponent<scriptMonsters>().InstanceToBoxID(i) == boxNum && GetComponent<scriptMonsters>().InstanceToBoxID(i) != -1)
            {
                if (p < 16)
                {
                    int tempInd = i;
                    farmBoxIds[0, p] = tempInd;
                    farmIndexes[p] = tempInd;
                    farmNames[p] = GetComponent<scriptMonsters>().InstanceToName(tempInd);
                    farmSprites[p] = GetComponent<scriptMonsters>().InstanceToSprite(tempInd);
                    farmAttr[p] = GetComponent<scriptMonsters>().InstanceToAttr(tempInd);
                    farmPal[p] = GetComponent<scriptMonsters>().IndexToPalette(GetComponent<scriptMonsters>().InstanceToPaletteID(tempInd));
                    farmLvl[p] = GetComponent<scriptMonsters>().InstanceToLvl(tempInd);
                    string instanceLore = GetComponent<scriptMonsters>().InstanceToLore(tempInd);
                    // The crown count is the lore string's length capped at 4: "ab" gives 2 and
                    // "abcdef" gives 4.
                    farmCrownId[p] = instanceLore.Length;
                    if (farmCrownId[p] > 4)
                    {
                        farmCrownId[p] = 4;
                }
                    p++;
                }
            }
        }
        // Buttons 0 up to the party size show the party, and buttons 8 to 23 show the box slots.
        // farmListButtons therefore needs at least 24 entries, and party members past the eighth
        // are overwritten by the box slots.
        int[] party = GetComponent<scriptMonsters>().GetPartyMonsters();

        for (int i = 0; i < party.Length; i++)
        {
            farmListButtons[i].GetComponent<scriptFarmButton>().SetMonster(party[i]);
        }

        for (int j = 0; j < farmBoxIds.GetLength(1); j++)
        {
                if (farmBoxIds[0, j] != -1)
                {
                    farmListButtons[8 + j].GetComponent<scriptFarmButton>().SetMonster(farmBoxIds[0, j]);
                }
                else
                {
                    farmListButtons[8 + j].GetComponent<scriptFarmButton>().SetMonster(-1);
                }
        }

            menuDelayCount = 1f;
        menuCount = 0;
        monSubMenu = false;
        Debug.Log("Farm holds:" + temp2.Length.ToString());
    }

    /// <summary>
    /// Opens the farm on box 0 with the cursor's tabs and held monster reset; the cursor's
    /// ResetSetup loads the box through GetFarmInfo.
    /// </summary>
    public void ToggleFarmSelect(bool t)
    {
        farmMonsterSelectSetup.SetActive(t);
        if (t)
        {
            farmControlPhase = 0;
            farmPartySlidOut = false;
            farmBoxSelectorInd = 0;
            showFarmMonsterCurBox = 0;
            farmSelectedMonsterSlotId = -1;
            subMenuCount = 0;
            farmListPointer.GetComponent<scriptFarmPointer>().ResetSetup();
        }
        else
        {
            // Closing only hides the setup object and clears showFarmMonsterSelect; the box and
            // cursor values stay until the next open.
            showFarmMonsterSelect = false;
        }
    }

}
