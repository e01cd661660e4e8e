using UnityEngine;

/// <summary>
/// Drives the device keyboard for the order form text boxes, with typing read from the physical
/// keyboard in the editor.
/// </summary>
public class Keyboard : MonoBehaviour
{
    [HideInInspector]
    public static Keyboard inst;
    TouchScreenKeyboard keyboard;

    string starterText = string.Empty;
    string keyboardText = string.Empty;

    bool inUse = false;
    float inputTime = 0f;

    OrderTextBox currentTextBox;
    TouchScreenKeyboardType currentType;

    bool tappedDone = false;

    float waitToClose = 0f;

    //attributes for seeing if the keyboard is multiline or not
    bool isMultiline = false;

    void Start()
    {
        inst = this;
    }

    void Update()
    {
        //we need to check if the keyboard has been canceled!
        if (inUse)
        {
            //checking to see if we should get out of the keyboard

            //if we touch or are touching
            if (TouchManager.Inst.isTouching() || TouchManager.Inst.isTouched())
            {
                //if we're not waiting to close
                if (waitToClose <= 0f)
                {
                    //if we were on one of the text boxes... keep all of the things!
                    string touchedObject = TouchManager.Inst.getObjectTouched(Camera.main);

                    //if it's not on a keyboard item... we want to exit out!
                    if (touchedObject != "FirstNameBox"
                        && touchedObject != "LastNameBox"
                        && touchedObject != "Address1"
                        && touchedObject != "Address2"
                        && touchedObject != "City"
                        && touchedObject != "ZipcodeBox"
                        && touchedObject != "EmailBox"
                        && touchedObject != "PhoneBox")
                    {
                        //get out of the keyboard
                        this.Close();
                        tappedDone = false;
                        return;
                    }
                }
            }

            //if we are inactive we will also close
            if (keyboard != null)
            {
                if (keyboard.active == false)
                {
                    this.Close();
                    return;
                }
            }

            //if we are still here we should run the keyboard
            if (waitToClose > 0f)
                waitToClose -= Time.deltaTime;

            //:::::: SETTING THE KEYBOARD TEXT BOX :::::::::

            if (Application.isEditor)
            {
                //we'll make an input action... because unity is terrible
                inputTime -= Time.deltaTime;
                // Backspace repeats at most every 0.1 s while held; the delay ends early once no
                // other key is pressed.
                if (inputTime <= 0f)
                {
                    //check for backspace
                    if (Input.GetKey(KeyCode.Backspace) && keyboardText.Length > 0)
                    {
                        keyboardText = keyboardText.Substring(0, keyboardText.Length - 1);
                        inputTime = 0.1f;
                    }
                    //else check for non backspace input
                    else if (!Input.GetKey(KeyCode.Backspace))
                    {
                        keyboardText = keyboardText + Input.inputString;
                    }
                }
                else if (Input.inputString == string.Empty)
                {
                    inputTime = 0f;
                }
            }
            else //not the editor? use the actual keyboard stuff
            {
                keyboardText = keyboard.text;
            }

            //actually send the text we've made...

            if (currentTextBox != null)
            {
                currentTextBox.SetText(keyboardText);
            }
        }
    }

    public void ForceInactive()
    {
        this.Close();
    }

    public void Open(TouchScreenKeyboardType type, bool hideInput, string presetText, bool multiLine, OrderTextBox textBox = null)
    {
        inUse = true;

        if (currentTextBox != null && currentTextBox != textBox)
            currentTextBox.setActive(false);

        currentTextBox = textBox;

        // The native keyboard is reopened only when type or multiline changed or it is gone;
        // otherwise the open one is reused and just refilled.
        if (Application.isEditor == false)
        {
            TouchScreenKeyboard.hideInput = hideInput;

            if (type != currentType
                || keyboard == null
                || isMultiline != multiLine
                || keyboard.active == false)
            {
                keyboard = TouchScreenKeyboard.Open(MonsterObject.Instance.name, type, false, multiLine, false, true);

                isMultiline = multiLine;
            }

            currentType = type;

            if (keyboard.active == false)
                keyboard.active = true;

            keyboard.text = presetText;
        }

        starterText = presetText;
        keyboardText = presetText;

        //we'll require some time before we can hit done!
        waitToClose = 0.25f;
    }

    /// <summary>
    /// A cancel puts the text box back to the text it had when opened; otherwise isDone reports
    /// whether the user pressed done.
    /// </summary>
    public void Close()
    {
        if (keyboard != null)
        {
            if (keyboard.wasCanceled)
            {
                if (currentTextBox != null)
                    currentTextBox.SetText(starterText);

                tappedDone = false;
            }
            else
            {
                tappedDone = keyboard.done;
            }
        }
        else
        {
            tappedDone = false;
        }

        if (keyboard != null)
            keyboard.active = false;

        if (currentTextBox != null)
            currentTextBox.setActive(false);

        currentTextBox = null;

        inUse = false;
    }

    /// <summary>
    /// On device the native keyboard text wins over the local copy.
    /// </summary>
    public string getText()
    {
        if (keyboard != null)
            return keyboard.text;

        return keyboardText;
    }

    public void setText(string newText)
    {
        if (keyboard != null)
            keyboard.text = newText;

        keyboardText = newText;
    }

    public bool isInUse()
    {
        return inUse;
    }

    public bool isDone()
    {
        return tappedDone;
    }

}
