using UnityEngine;

/// <summary>
/// On the Stage object: switches between its stage children, the normal stages (Normal_01 ...) and
/// the bonus stages (Bonus_01 ...). Only one stage is active at a time; other children are left as
/// they are.
/// </summary>
public class StageController : MonoBehaviour
{
	/// <summary>
	/// Name prefix of the normal stages.
	/// </summary>
	private const string NORMAL_PREFIX = "Normal_";

	/// <summary>
	/// Name prefix of the bonus stages.
	/// </summary>
	private const string BONUS_PREFIX = "Bonus_";

	/// <summary>
	/// Shows the named bonus stage in place of the current stage.
	/// </summary>
	public void ShiftToBonusStage(string stageName)
	{
		ShowStage(stageName);
	}

	/// <summary>
	/// Shows the named normal stage in place of the current stage.
	/// </summary>
	public void ShiftToNormalStage(string stageName)
	{
		ShowStage(stageName);
	}

	/// <summary>
	/// Activates the named child and deactivates the other stage children.
	/// </summary>
	private void ShowStage(string stageName)
	{
		foreach (Transform child in this.transform) {
			if (child.name == stageName) {
				child.gameObject.SetActive(true);
			} else if (child.name.StartsWith(NORMAL_PREFIX) || child.name.StartsWith(BONUS_PREFIX)) {
				child.gameObject.SetActive(false);
			}
		}
	}
}
