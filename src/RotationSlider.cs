using System;
using UnityEngine;

/// <summary>
/// Two-step slider (off, on) choosing piece rotation for the next game. It keeps the picture's
/// saved rotation so the buttons can offer continue only while both match.
/// </summary>
public class RotationSlider : MonoBehaviour
{
    private UISlider _slider;
    private bool _savedValue;
    private Action _onChange;

    public bool IsEqualWithSaved
    {
        get { return Value == _savedValue; }
    }

    private bool Value
    {
        get { return _slider.value > 0.5f; }
    }

    void Awake()
    {
        _slider = GetComponent<UISlider>();
        _slider.onChange.Add(new EventDelegate(OnSliderChange));
    }

    public void AddChangeListener(Action listener)
    {
        _onChange += listener;
    }

    public void SetValue(bool value)
    {
        _savedValue = value;
        _slider.value = value ? 1f : 0f;
        GameState.SetRotation(value);
    }

    private void OnSliderChange()
    {
        GameState.SetRotation(Value);
        if (_onChange != null)
        {
            _onChange();
        }
    }
}
