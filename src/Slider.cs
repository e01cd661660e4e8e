/*
 * Holds a position and a slider value set by its constructor.
 */
using UnityEngine;

public class Slider {
	
	public float position;
	public float sliderValue;
	
	public Slider (float a_position, float a_sliderValue)
	{
		position = a_position;
		sliderValue = a_sliderValue;
	}
}
