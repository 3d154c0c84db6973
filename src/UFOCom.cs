/*
 * Drives the UFO that abducts balls. It glides to the middle, and balls that touch its light beam
 * are frozen, parented to it and slid sideways to its centre line. readyBalls holds balls that are
 * still sliding; balls holds those rising, which are killed once above y 50 after being returned
 * to their former parent. When duration runs out, it releases every held ball with gravity and a
 * random sideways push, hides the beam, flies up and destroys itself.
 */
using System;
using System.Collections.Generic;
using DG.Tweening;
using UnityEngine;

public class UFOCom : MonoBehaviour {

	public Collider2DEnterTriggerCom lightEnterTrigger;

	List<BallCom> balls = new List<BallCom>();
	List<BallCom> readyBalls = new List<BallCom>();
	Vector2 middlePos = new Vector2(0, 700f);

	public float duration;
	public float startTime;
	bool startDispose;
	Transform ballTransParent;

	public void Start() {
		this.lightEnterTrigger.onTriggerEnterCb = OnLightTriggerEnter;

		MoveTo(middlePos);
		// The duration is counted from Start, not from when the skill set it.
		startTime = Time.time;
	}

	void Update() {
		if (!startDispose) {
			if (Time.time - startTime >= duration) {
				startDispose = true;
				ReleaseAllBalls();
				ShowOffLight();
			} else {
				for (int i = balls.Count - 1; i >= 0; i--) {
					// Iterates backwards because DisposeBall removes from the list being walked.
					if (balls[i].transform.localPosition.y > 50f) {
						DisposeBall(balls[i]);
					}
				}

				for (int i = readyBalls.Count - 1; i >= 0; i--) {
					// Balls within 10 units of the centre switch from sliding to rising. The
					// one-second rise targets y 100, so they pass the kill height of 50 on the
					// way.
					if (Mathf.Abs(readyBalls[i].transform.localPosition.x) < 10f && !balls.Contains(readyBalls[i])) {
						BallCom go = readyBalls[i];
						readyBalls.Remove(go);
						balls.Add(go);
						go.transform.DOLocalMove(new Vector3(0, 100, 0), 1);
					}
				}
			}
		}
	}
	void DisposeBall(BallCom b) {
		b.transform.SetParent(ballTransParent, true);
		b.Dead();
		balls.Remove(b);
	}

	public void MoveTo(Vector2 pos) {
		transform.DOLocalMove(pos, 3f);
	}

	void OnLightTriggerEnter(Collider2D ball) {
		if (!startDispose) {
			if (ball.CompareTag("Ball") || ball.CompareTag("FirstCreatedBall")) {
				BallCom b = ball.GetComponent<BallCom>();
				if (b != null && !readyBalls.Contains(b) && !balls.Contains(b)) {
					// Balls already within 10 units of the centre are not captured.
					if (Mathf.Abs(b.transform.localPosition.x) >= 10f) {
						// The first captured ball's parent is remembered and used as the return
						// parent for every ball.
						if (ballTransParent == null) {
							ballTransParent = b.transform.parent;
						}
						readyBalls.Add(b);
						b.transform.SetParent(transform);
						b.rigid.velocity = Vector2.zero;
						b.rigid.gravityScale = 0;
						b.StopCurrentState();
						b.transform.DOLocalMoveX(0, 1);
					}
				}
			}
		}
	}

	void ShowOffLight() {
		lightEnterTrigger.transform.gameObject.SetActive(false);
		var t = transform.DOLocalMove(new Vector3(0, 1200, 0), 3f);
		t.onComplete = OnComplete;
	}

	private void OnComplete() {
		GameObject.Destroy(gameObject);
	}

	public void ReleaseAllBalls() {
		List<BallCom> l = new List<BallCom>();
		l.AddRange(balls);
		l.AddRange(readyBalls);
		for (int i = 0; i < l.Count; i++) {
			if (l[i] != null && l[i].gameObject != null) {
				// Stops any running tween so it no longer moves the ball after release.
				l[i].transform.DOKill();
				l[i].rigid.gravityScale = 1;
				l[i].Run();
				l[i].transform.SetParent(ballTransParent, true);
				// Sideways speed of 1, left or right with equal chance.
				l[i].rigid.velocity = new Vector2(UnityEngine.Random.Range(0, 1f) > 0.5 ? -1 : 1, 0);
			}
		}
	}

	void OnDestroy() {
		balls.Clear();
		readyBalls.Clear();
	}
}
