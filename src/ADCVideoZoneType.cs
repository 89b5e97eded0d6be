/*
 * Lists the kinds of ad video zone: none, Interstitial or V4VC.
 */
using UnityEngine;

public enum ADCVideoZoneType
{
	None,
	Interstitial,
	V4VC
}
