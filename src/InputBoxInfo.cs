/// <summary>
/// Holds an input box's purpose and title; Reset clears both.
/// </summary>
public class InputBoxInfo
{
    public InputBoxIndex _inputIndex;
    public string _title;
	
	public void Reset()
	{
		_inputIndex = InputBoxIndex.None;
		_title = string.Empty;
	}
};
