/// <summary>
/// What kControl does on its own: changeTitle lets the tool bar put the default title back each
/// time it opens.
/// </summary>
[System.Serializable]
public class ControlAutomatedStruct {
	public bool changeTitle = true;
}
