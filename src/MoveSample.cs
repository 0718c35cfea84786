/*
 * Starts an iTween ping-pong move of two units along x.
 */
using UnityEngine;
public class MoveSample : MonoBehaviour
{
	void Start(){
		iTween.MoveBy(gameObject, iTween.Hash("x", 2, "easeType", "easeInOutExpo", "loopType", "pingPong", "delay", .1));
	}
}
