/// <summary>
/// A sub panel that SubPanelManager slides in and out; told when each slide has ended.
/// </summary>
public interface ISubPanel {
	void MoveInComplete();
	void MoveOutComplete();
}
