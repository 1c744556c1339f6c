/*
 * Ties one timed direction to a draggable marker slider. Init parents the marker under a row
 * slider and hooks its events. Dragging the marker moves the shared timeline slider and the
 * direction's value. A thumb press deletes, edits or shows the direction, depending on the mouse
 * button. Destroying the marker releases its direction.
 */
using UnityEngine;

public class DirectionInfo : FFMonoBehaviour 
{
	public DirectionBasic		_basic;
	public UISlider				_slider;
	
	UISlider					_standardSlider;		// 시간의 기준이 되는 슬라이더
	UISlider					_parentSlider;			// _slider의 부모 슬라이더
	
	public override void OnDestroy()
	{
		base.OnDestroy();
		
		_basic.Release();
	}
	
	public void Init(UISlider standardSlider, UISlider parent, float value)
	{
		_standardSlider			= standardSlider;
		_parentSlider			= parent;
		
		_slider					= GetComponent<UISlider>();
		// The marker is reset to identity under its parent so it lines up with that row.
		_slider.transform.parent = _parentSlider.transform;
		_slider.transform.localScale = Vector3.one;
		_slider.transform.localPosition = Vector3.zero;
		_slider.transform.localRotation = Quaternion.identity;
		
		_slider.value = value;
		
		EventDelegate eventDeleate = new EventDelegate();
		eventDeleate.target = this;
		eventDeleate.methodName = "SelectSliderChange";
		
		_slider.onChange.Add(eventDeleate);
		
		UIEventListener uIEventListner = UIEventListener.Get(_slider.thumb.gameObject); 
		uIEventListner.onPress += OnPressThumb;
	}

	public void SelectSliderChange()
	{
		_standardSlider.value = _slider.value;
		_basic.SetValue(_slider.value); 
	}

	public void OnPressThumb(GameObject thumb, bool pressed)
	{
		if (pressed == true)
		{
			// GetMouseButtonDown is true only in the frame the button went down: the middle button
			// deletes, the right button edits, and any other press shows info.
			if (Input.GetMouseButtonDown(2) == true)
			{
				SDToolControllerPanel.Instance.DeleteEvent(gameObject);
			}
			else if (Input.GetMouseButtonDown(1) == true)
			{
				SDToolControllerPanel.Instance.EditEvent(gameObject);
			}
			else
			{
				_basic.ShowInfo();
			}
		}
	}
}
