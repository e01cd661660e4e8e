using UnityEngine;
using System.Text.RegularExpressions;

/// <summary>
/// One order-form field. fullText keeps the raw entry and the TextMesh shows a width-trimmed copy.
/// Saved text is read from PlayerPrefs under this GameObject's name, so two boxes with the same
/// name share a value.
/// </summary>
public class OrderTextBox : MonoBehaviour 
{
	public enum OrderBoxType{TEXT, EMAIL, ZIP_CODE, PHONE_NUMBER, STATE, COUNTRY, REDEMPTION_CODE, SHIPPING_METHOD};
	
	string fullText;
	bool isActive;
	float fontPointWidth;
	[SerializeField] TextMesh text;
	[SerializeField] GameObject box;
	public OrderBoxType boxType;
	[HideInInspector] public GUIStyle myStyle = new GUIStyle();
	
	void Start()
	{
		myStyle.font = text.font;
		myStyle.fontSize = text.fontSize;
		myStyle.fontStyle = text.fontStyle;
		fontPointWidth = box.transform.localScale.x * 20;
		// set text to last saved text
		fullText = PlayerPrefs.GetString(name, string.Empty);
		// disable text
		setActive(false);
	}
	
	public void Setup()
	{
		fullText = PlayerPrefs.GetString(name, string.Empty);
		text.text = fullText;
		setActive(false);
	}
	
	void Update() 
	{
		// activate on press
		if (gameObject.activeSelf && TouchManager.Inst.isObjectTapped(box.name))
		{
			SoundManager.Instance.PlaySound("ButtonPress");
			isActive = true;
			// launch keyboard for certain box types
			fontPointWidth = box.transform.lossyScale.x;
			switch (boxType)
			{
			case OrderBoxType.TEXT:
			case OrderBoxType.ZIP_CODE:
			case OrderBoxType.REDEMPTION_CODE:
				Keyboard.inst.Open(TouchScreenKeyboardType.Default, false, fullText, multiLine: false, textBox: this);
				box.renderer.material.color = Color.white;
				break;
			case OrderBoxType.EMAIL:
				Keyboard.inst.Open(TouchScreenKeyboardType.EmailAddress, false, fullText, multiLine: false, textBox: this);
				box.renderer.material.color = Color.white;
				break;
			case OrderBoxType.PHONE_NUMBER:
				Keyboard.inst.Open(TouchScreenKeyboardType.NumberPad, false, fullText, multiLine: false, textBox: this);
				box.renderer.material.color = Color.white;
				break;
			case OrderBoxType.STATE:
				// The text queue is one above the box so the label draws over it. Country uses
				// higher values than state and shipping.
				box.renderer.material.renderQueue = 3555;
				text.renderer.material.renderQueue = 3556;
				OrderManager.inst.ToggleStateDropDown(this);
				break;
			case OrderBoxType.COUNTRY:
				box.renderer.material.renderQueue = 3660;
				text.renderer.material.renderQueue = 3661;
				OrderManager.inst.ToggleCountryDropDown(this);
				break;
			case OrderBoxType.SHIPPING_METHOD:
				box.renderer.material.color = new Color(0.82f, 0.82f, 0.82f, 1f);
				// setup for render queue
				box.renderer.material.renderQueue = 3555;
				text.renderer.material.renderQueue = 3556;
				OrderManager.inst.ToggleShippingMethodDropDown(this);
				break;
			}
		}
	}
	
	// return the formatted text
	public string GetText()
	{
		// For phone boxes this also rewrites fullText to digits only.
		return boxType == OrderBoxType.PHONE_NUMBER ? SetupPhoneNumber() : fullText;
	}
	
	// return the full unformatted text
	public string GetFulltext()
	{
		return fullText;
	}
	
	// set the box text
	public void SetText(string keyboardText)
	{
		fullText = keyboardText;
		
		// silence updates for other text
		if (isActive)
		{
			// dont alter the item being typed, just in case
			string displayText = fullText;
			
			// format if needed
			if (boxType == OrderBoxType.PHONE_NUMBER)
			{
				// Phone display is digits only, and fullText is stripped with it.
				displayText = SetupPhoneNumber();
			}
			else if (boxType == OrderBoxType.REDEMPTION_CODE)
			{
				LimitStringLength(8);
				displayText = fullText;
			}
			
			// if its too long, dont display first charcter
			float textSize = myStyle.CalcSize(new GUIContent(displayText)).x * .00000568f * 2f;
			// Drops leading characters so the typed end stays visible. Width estimate is pixel
			// width × 0.00000568 × 2, so 1000 px gives 0.01136 world units.
			while (textSize > fontPointWidth)
			{
				displayText = displayText.Substring(1);
				textSize = myStyle.CalcSize(new GUIContent(displayText)).x * .00000568f * 2f;
			}
			
			text.text = displayText;
		}
		
	}
	
	/// <summary>
	/// Sets text without the redemption cap and leaves the box inactive.
	/// </summary>
	public void ForceSetText(string newText)
	{
		fullText = newText;
		text.text = fullText;
		setActive(false);
	}
	
	// check if the box qualifies
	public bool DoesQualify()
	{
		// by default they qualify
		box.renderer.material.color = new Color(0.82f, 0.82f, 0.82f, 1f);
		
		// An empty entry fails every type except SHIPPING_METHOD. Email only needs an '@' and a
		// '.' somewhere. Phone length counts fullText as stored.
		switch (boxType)
		{
		case OrderBoxType.EMAIL:
			// check for @
			// check .
			if (fullText.IndexOf("@") >= 0 && fullText.IndexOf(".") >= 0)
			{
				return true;
			}
			break;
		case OrderBoxType.PHONE_NUMBER:
			// check too small
			if (fullText.Length > 2)
			{
				return true;
			}
			break;
		case OrderBoxType.SHIPPING_METHOD:
			// always return true
			return true;
		default:
			// check that its not blank
			if (fullText.Length > 0)
			{
				return true;
			}
			break;
		}
		
		// Red marks failure until ResetColor or setActive repaints it.
		box.renderer.material.color = Color.red;
		return false;
	}
	
	// put color back to default
	public void ResetColor()
	{
		box.renderer.material.color = new Color(0.82f, 0.82f, 0.82f, 1f);
	}
	
	// cut the string at the length given
	void LimitStringLength(int length)
	{
		// At exactly the limit the keyboard text is also reset.
		if (fullText.Length >= length)
		{
			// limit
			fullText = fullText.Substring(0, length);
			// set keyboard text in case its missing one
			Keyboard.inst.setText(fullText);
		}
	}
	
	// strip all non numbers
	string SetupPhoneNumber()
	{
		// strip all non numbers
		fullText = Regex.Replace(fullText, "[^0-9]", string.Empty);
		return fullText;
	}
	
	// toggle active
	public void setActive(bool newActive)
	{
		isActive = newActive;
		// setup box color
		box.renderer.material.color = isActive ? Color.white : new Color(0.82f, 0.82f, 0.82f, 1);
		
		// if not active lets place the text in correcty, dont alter keyboard text
		string tempText = fullText;
		// dont alter the item being typed, just in case
		// format if needed
		if (boxType == OrderBoxType.PHONE_NUMBER)
		{
			tempText = SetupPhoneNumber();
		}
		
		bool tooBig = false;
		float textSize = myStyle.CalcSize(new GUIContent(tempText)).x * .00000568f * 2f;
		fontPointWidth = box.transform.lossyScale.x;
		// Cuts from the end. After the first cut the width is measured with "..." appended, so the
		// ellipsis fits too.
		while (textSize > fontPointWidth)
		{
			tooBig = true;
			tempText = tempText.Substring(0, tempText.Length - 1);
			textSize = myStyle.CalcSize(new GUIContent(tempText + "...")).x * .00000568f * 2f;
		}
		
		text.text = tempText + (tooBig ? "..." : string.Empty);
	}
}
