/*
 * Drives the four score texts under this object: Awake finds them once, and the other calls show,
 * hide or fill them from GameController's static points. The flying +1 is a coroutine that starts
 * again from the position kept on Awake, so each bonus flies from the same spot.
 */
using System.Collections;
using UnityEngine;

public class PointsController : MonoBehaviour {

	private tk2dTextMesh gamePoints;
	private tk2dTextMesh bestPoints;
	private tk2dTextMesh newRecord;
	private tk2dTextMesh flyingPoints;

	private Vector3 flyingStartPos;

	void Awake () {
		// All four must exist under these names, or GetComponent is called on null and Awake
		// throws.
		gamePoints = GameUtils.FindChild(this.gameObject,"game_points").GetComponent<tk2dTextMesh>();
		bestPoints = GameUtils.FindChild(this.gameObject,"best_points").GetComponent<tk2dTextMesh>();
		newRecord = GameUtils.FindChild(this.gameObject,"new_record").GetComponent<tk2dTextMesh>();
		flyingPoints = GameUtils.FindChild(this.gameObject,"flying_points").GetComponent<tk2dTextMesh>();

		flyingStartPos = flyingPoints.transform.localPosition;
	}

	public void HidePoints () {
		gamePoints.gameObject.SetActive(false);
		bestPoints.gameObject.SetActive(false);
		newRecord.gameObject.SetActive(false);
		flyingPoints.gameObject.SetActive(false);
	}

	public void ShowGamePointsOnPlayStart () {
		gamePoints.gameObject.SetActive(true);
		UpdateGamePoints();
	}

	public void UpdateGamePoints () {
		gamePoints.text = GameController.GAME_POINTS.ToString();
	}

	public void ShowBestPoints () {
		bestPoints.gameObject.SetActive(true);
		bestPoints.text = GameController.BEST_POINTS.ToString();
	}

	public void ShowNewRecord () {
		newRecord.gameObject.SetActive(true);
	}

	public void ShowFlyingPoints () {
		StartCoroutine(FlyPoints());
	}

	/// <summary>
	/// The "+1" rises 3 units and loses a twentieth of its alpha every 0.05 s, then hides, about 1 s.
	/// </summary>
	private IEnumerator FlyPoints () {
		flyingPoints.text = "+1";
		flyingPoints.transform.localPosition = flyingStartPos;
		flyingPoints.gameObject.SetActive(true);

		// Alpha goes from 20/20 down to 1/20, each value set before its wait; the move comes after
		// the wait, so the text has risen 60 units when it hides.
		for(int i = 20; i > 0; i --) {
			GameUtils.SetColorFromRoot(flyingPoints.gameObject, new Color(1f, 1f, 1f, i / 20f));
			yield return new WaitForSeconds(0.05f);
			flyingPoints.transform.Translate(Vector3.up * 3f, Space.World);
		}

		flyingPoints.gameObject.SetActive(false);
	}
}
