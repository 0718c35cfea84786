// Stand-in for the car physics and AI driving asset: plain components that the enemy cars carry.
// The car physics and the AI driving are not rebuilt; the example moves cars by hand.
using UnityEngine;

public class RCC_CarControllerV3 : MonoBehaviour { }

public class RCC_AICarController : MonoBehaviour { }
