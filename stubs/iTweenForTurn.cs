// Small working replacement for the iTween shake that the scripts use: shakes a position, then puts it back.
using UnityEngine;

public class iTweenForTurn : MonoBehaviour {
	Vector3 origin, amount;
	float left;

	public static void ShakePosition(GameObject target, Vector3 amount, float time) {
		iTweenForTurn shake = target.AddComponent<iTweenForTurn>();
		shake.origin = target.transform.localPosition;
		shake.amount = amount;
		shake.left = time;
	}

	void Update() {
		left -= Time.deltaTime;
		enabled = left > 0;
		transform.localPosition = origin + (enabled ? new Vector3(Offset(amount.x), Offset(amount.y), Offset(amount.z)) : new Vector3());
	}

	static float Offset(float range) {
		return (float)(UnityEngine.Random.generator.NextDouble() * 2 - 1) * range;
	}
}
