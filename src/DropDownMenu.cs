/*
 * Builds and runs a scrolling drop-down list of text rows whose taps are reported back to an
 * OrderTextBox and the OrderManager. Init reuses or clones rows from a template item, fans them
 * out with HOTween, and gives each row a descending render queue. While open, Update applies touch
 * drags and coasting velocity through Scroll, which recycles rows that leave the window to the
 * opposite end so a looping list wraps endlessly. Close folds every row and the arrow back up,
 * deactivates the object, and forwards the chosen text and index. The transitioning flag blocks
 * input and repeated Close calls while any of these animations runs.
 */
using System;
using UnityEngine;

using System.Collections.Generic;
using Holoville.HOTween;

public class DropDownMenu : MonoBehaviour 
{
	#region Private Members

	/// <summary>
	/// Init creates rows for i from 0 to height inclusive, so at most seven rows exist, and fewer
	/// when the list is shorter.
	/// </summary>
	const int height = 6;
	float distBetweenItem = 1.0f;	
	[HideInInspector]
	public List<DropDownItem> items = new List<DropDownItem>();
	
	/// <summary>
	/// Receives the chosen text on Close and is also what identifies a country box.
	/// </summary>
	OrderTextBox textBox;

	const float drag = 1.0f;
	float velocity = 0;

	/// <summary>
	/// Options being shown; each row's listingIndex points into this list, and Scroll wraps those
	/// indexes around its Count.
	/// </summary>
	List<string> listings = null;

	bool transitioning = false;
	bool looping = false;

	Vector3 prevTouch;
	Vector3 difference;

	/// <summary>
	/// Overwritten by Init; Close uses it to restore the same render-queue order that Init set.
	/// </summary>
	int startingRenderQueue = 3503;
	/// <summary>
	/// Menu-local z of the previous frame's touch, so a drag scrolls by the change between frames.
	/// </summary>
	float prevZ = 0.0f;
	bool wasTouchedLastFrame = false;

	#endregion
	
	#region Public Members

	[SerializeField] DropDownItem starterItem;
	[SerializeField] GameObject dropDownArrow;

	#endregion
	
	#region Init

	/// <summary>
	/// Starts hidden, and Init only does anything while the object is inactive.
	/// </summary>
	void Start () 
	{
		gameObject.SetActive (false);				
	}

	public void Init (OrderTextBox _textBox, List<string> listOfOptions, string startingSelection, bool _looping, int startRenderQueue)
	{
		if (!gameObject.activeSelf)
		{			
			startingRenderQueue = startRenderQueue;

			looping = _looping;
			textBox = _textBox;		
			listings = listOfOptions;
	
			starterItem.gameObject.SetActive (false);

			// Row spacing comes from the template box's scale: a z scale of 0.1 gives 0.1 * 10 -
			// 0.08 = 0.92.
			distBetweenItem = starterItem.box.transform.localScale.z * 10 - 0.08f;

			int cur = 0;
			
			// Only a looping list opens on the current selection; otherwise rows start at the
			// first option.
			if (looping && startingSelection != string.Empty)
			{
				for (int i = 0; i < listOfOptions.Count; i++)
				{
					if (listOfOptions [i] == startingSelection)
					{
						cur = i;
						break;
					}
				}
			}
			
			// Cleared by the tween callback below, so touches and Close are ignored until the open
			// animation ends.
			transitioning = true;	

			// Rows left from a longer list are dropped, so only this list's options show and scroll.
			while (items.Count > listOfOptions.Count)
			{
				Destroy (items [items.Count - 1].gameObject);
				items.RemoveAt (items.Count - 1);
			}

			for (int i = 0; i <= height; i++)
			{
				if (i >= listOfOptions.Count)
					break;	

				if (items.Count > i)
				{
					items[i].gameObject.SetActive (true);

					// Each row starts one spacing above the top and slides down to z =
					// -distBetweenItem * i.
					items[i].transform.localPosition = new Vector3 (0, 0, distBetweenItem);

					HOTween.To (items [i].transform, 0.25f, new TweenParms()
							.Prop("localPosition", new Vector3 (0, 0, -distBetweenItem * i)));

					// Wraps the option index once: with 5 options and a start of 3, rows show 3,
					// 4, 0, 1, 2.
					if (cur > listOfOptions.Count - 1)
						cur -= listOfOptions.Count;

					items[i].text.text = listOfOptions [cur];
					items[i].listingIndex = cur;

					items[i].box.collider.enabled = true;

					if (i == 0)
					{
						// Text draws above its box and each row above the next: a start of 3503
						// gives text0 3515, box0 3514, text1 3513, box1 3512.
						items[i].text.renderer.material.renderQueue = startRenderQueue + 12;
					}
					else
					{
						items[i].text.renderer.material.renderQueue = items[i - 1].box.renderer.material.renderQueue - 1;	
					}
					items[i].box.renderer.material.renderQueue = items[i].text.renderer.material.renderQueue - 1;

					cur++;
				}
				else
				{
					// New rows are clones of the hidden template, placed under the same parent
					// with the same scale.
					DropDownItem temp = (DropDownItem)Instantiate (starterItem, starterItem.transform.position, starterItem.transform.rotation);
					temp.gameObject.SetActive (true);
					
					temp.transform.parent = starterItem.transform.parent;
					// The box name is how ManageTouches matches a touched or tapped object to its
					// row.
					temp.box.name = "box" + i;
					temp.box.collider.enabled = true;

					temp.transform.localScale = starterItem.transform.localScale;
					
					temp.transform.localPosition = new Vector3 (0, 0, distBetweenItem);

					HOTween.To (temp.transform, 0.25f, new TweenParms()
							.Prop("localPosition", new Vector3 (0, 0.0001f, -distBetweenItem * i)));

					if (cur > listOfOptions.Count - 1)
						cur -= listOfOptions.Count;
					temp.text.text = listOfOptions[cur];
					temp.listingIndex = cur;
					cur++;

					if (i == 0)
					{
						temp.text.renderer.material.renderQueue = startRenderQueue + 12;
					}
					else
					{
						temp.text.renderer.material.renderQueue = items[items.Count - 1].box.renderer.material.renderQueue - 1;
					}
					temp.box.renderer.material.renderQueue = temp.text.renderer.material.renderQueue - 1;
					temp.menu = this;	

					items.Add (temp);
				}
			}

			if (looping)
			{
				dropDownArrow.SetActive (true);
				dropDownArrow.transform.localPosition = new Vector3 (0, 0, distBetweenItem);
				// The arrow gets a queue one above the first row's text so it draws over every
				// row.
				dropDownArrow.renderer.material.renderQueue = items [0].text.renderer.material.renderQueue + 1;
				dropDownArrow.SetActive (true);

				HOTween.To (dropDownArrow.transform, 0.25f, new TweenParms()
						.Prop("localPosition", new Vector3 (0, 0, -distBetweenItem * (items.Count - 1)))
						.OnComplete(delegate(TweenEvent o)
				{
					transitioning = false;
				}));
				
				velocity = 0;
			}	
			else
			{
				dropDownArrow.SetActive (false);
				// The tween targets the menu's current position, so nothing moves; it only delays
				// clearing transitioning by 0.25 seconds.
				HOTween.To (this.transform, 0.25f, new TweenParms()
						.Prop("localPosition", transform.localPosition)
						.OnComplete(delegate(TweenEvent o)
				{
					transitioning = false;
				}));
			}

			gameObject.SetActive(true);		
		}
	}

	#endregion
	
	#region Scroll
	
	void Update () 
	{
		if (!transitioning)
		{
			ManageTouches();
			
			// Coasting only happens once the finger is lifted, while a drag scrolls directly.
			if (!wasTouchedLastFrame)
			{
				if (velocity != 0)
				{
					if (velocity > 0)
					{
						// Velocity decays toward zero by drag per second and stops at zero: 0.5
						// with a 0.02 s frame becomes 0.48.
						velocity -= drag * Time.deltaTime;
						if (velocity < 0)
							velocity = 0;
					}		
					else
					{
						velocity += drag * Time.deltaTime;
						if (velocity > 0)
							velocity = 0;
					}
			
					Scroll (velocity);
				}
			}
		}
	}

	void ManageTouches () 
	{
		if (looping)
		{
			// Only a looping list can be dragged; a non-looping one only reacts to taps.
			string objTouched = TouchManager.Inst.getObjectTouched(Camera.main);
			
			DropDownItem touchedItem = null;
			foreach (DropDownItem item in items) 
			{
				if (item.box.name == objTouched)
				{
					touchedItem = item;
					break;
				}
			}
			
			if (touchedItem != null)
			{
				Vector3 touchVec = TouchManager.Inst.touchPos[0];
				// The screen touch is projected at the touched box's depth from the camera, and
				// its y is then turned into the menu's local z.
				Vector3 touchPos = Camera.main.ScreenToWorldPoint(
					new Vector3(touchVec.x, touchVec.y, UsefulFunctions.GetLocalPositionRelativeTo (touchedItem.box, Camera.main.gameObject).z));
				
				float z = UsefulFunctions.GetLocalPositionRelativeTo (new Vector3 (0, touchPos.y, 0), touchedItem.menu.gameObject).z;

				// The first touched frame only records the position and stops any coasting.
				if (!wasTouchedLastFrame)
				{
					wasTouchedLastFrame = true;
					velocity = 0;
				}
				else
				{
					float diff = z - prevZ;
					// Averaging with the previous velocity smooths the flick speed, capped at 1.5
					// either way.
					velocity = (velocity + diff) / 2;
					velocity = Mathf.Clamp (velocity, -1.5f, 1.5f);
					Scroll (diff);
				}

				prevZ = z;
			}
			else
			{
				wasTouchedLastFrame = false;
			}
		}

		string objTapped = TouchManager.Inst.getObjectTapped();

		if (objTapped != string.Empty && objTapped != null)
		{
			bool stillOpen = true;
			// A tap on the menu object itself leaves it open; a tap on a row closes with that
			// row's choice, and a tap anywhere else closes with no choice.
			if (objTapped == this.name)
			{
				stillOpen = false;
			}
			else
			{
				foreach (DropDownItem item in items)
				{
					if (item.box.name == objTapped)
					{
						SoundManager.Instance.PlaySound ("ButtonPress");
						stillOpen = false;
						Close (item.text.text, item.listingIndex);
						break;
					}
				}
			}
			
			if (stillOpen)
			{
				Close (string.Empty, 0);
			}
		}
	}
	
	/// <summary>
	/// Rows form a band from distBetweenItem down to -distBetweenItem * (Count - 1); a row pushed
	/// past either edge moves to the other end.
	/// </summary>
	public void Scroll (float amount)
	{
		foreach (DropDownItem item in items)
		{
			item.transform.localPosition += new Vector3 (0, 0 , amount);
		}

		for (int i = 0; i < items.Count; i++)
		{
			if(items[i].transform.localPosition.z > distBetweenItem)
			{	
				PlaceAtBottom (i);
			}
			else if(items[i].transform.localPosition.z < -distBetweenItem * (items.Count - 1))
			{
				PlaceAtTop (i);
			}
		}
	}	
	
	void PlaceAtBottom (int relocateIndex)
	{
		// The search starts at 0, so if no row is below zero, row 0 is used as the lowest.
		float currentLowest  = 0;
		int currentLowestIndex = 0;
		for (int i = 0; i < items.Count; i++)
		{
			if (items[i].transform.localPosition.z < currentLowest)
			{
				currentLowest = items[i].transform.localPosition.z;
				currentLowestIndex = i;
			}
		}
		
		items [relocateIndex].transform.localPosition = items [currentLowestIndex].transform.localPosition  - new Vector3 (0, 0,distBetweenItem);
		// The recycled row shows the option after the lowest row's, wrapping: with 5 options,
		// index 4 is followed by 0.
		int newIndex = items [currentLowestIndex].listingIndex + 1;
		if (newIndex > listings.Count - 1)
			newIndex -= listings.Count;
		items [relocateIndex].listingIndex = newIndex;
		items [relocateIndex].text.text = listings [newIndex];
	}

	void PlaceAtTop (int relocateIndex)
	{
		float currentHighest  = -2000;
		int currentHighestIndex = 0;
		for (int i = 0; i < items.Count; i++)
		{
			if (items[i].transform.localPosition.z > currentHighest)
			{
				currentHighest = items[i].transform.localPosition.z;
				currentHighestIndex = i;
			}
		}
		
		items [relocateIndex].transform.localPosition = items [currentHighestIndex].transform.localPosition  + new Vector3 (0, 0,distBetweenItem);
		
		// The recycled row shows the option before the highest row's, wrapping: index 0 is
		// preceded by Count - 1.
		int newIndex = items [currentHighestIndex].listingIndex - 1;
		if (newIndex < 0)
			newIndex += listings.Count;
		items [relocateIndex].listingIndex = newIndex;
		items [relocateIndex].text.text = listings [newIndex];
	}

	public void Close (string selection, int index)
	{
		if (!transitioning)
		{
			// Not reset here; the object ends inactive, and the next Init sets it again.
			transitioning = true;

			List<DropDownItem> ItemsByDist = new List<DropDownItem>();
			
			foreach (DropDownItem item in items)
			{				
				HOTween.To (item.transform, 0.25f, new TweenParms()
						.Prop ("localPosition", new Vector3 (0, 0, distBetweenItem))
						.OnComplete (delegate(TweenEvent o)
				{
					// Every row and the arrow fold up to the top, and each completion hides the
					// menu so Init can run again.
					gameObject.SetActive (false);				
				}));
				
				if (ItemsByDist.Count == 0)
				{
					ItemsByDist.Add (item);
				}
				else 
				{
					for (int i = 0; i < ItemsByDist.Count; i++)
					{
						if (item.transform.localPosition.z < ItemsByDist[i].transform.localPosition.z)
						{
							ItemsByDist.Insert (i, item);
							break;
						}
					}
				}	
			}
			HOTween.To (dropDownArrow.transform, 0.25f, new TweenParms()
					.Prop ("localPosition", new Vector3 (0, 0, distBetweenItem))
					.OnComplete (delegate(TweenEvent o)
			{
				gameObject.SetActive (false);	
			}));
	
			for (int i = 0; i < items.Count; i++)
			{
				// Colliders are turned off so folding rows can't be tapped or dragged.
				items[i].box.collider.enabled = false;
				
				if (i == 0)
				{
					items[i].text.renderer.material.renderQueue = startingRenderQueue + 12;
				}
				else
				{
					items[i].text.renderer.material.renderQueue = items[i - 1].box.renderer.material.renderQueue - 1;
				}
				items[i].box.renderer.material.renderQueue = items[i].text.renderer.material.renderQueue - 1;
			}
			
			// A new country is sent to the OrderManager only for a country box and only when it
			// differs from the text already shown.
			if (textBox != null && selection != string.Empty && textBox.boxType == OrderTextBox.OrderBoxType.COUNTRY && textBox.GetText () != selection)
			{
				OrderManager.inst.SelectCountry (selection);
			}
			
			if (selection != string.Empty)
			{
				textBox.SetText (selection);
			}
			
			// The non-looping list reports the tapped index as the shipping method; closing it
			// without a choice keeps the method.
			if (!looping && selection != string.Empty)
				OrderManager.inst.SetShippingMethod (index, true);
			
			if (textBox != null)
				textBox.setActive (false);
		}
	}
	
	#endregion
}
