/*
 * Publishes the most recently awakened instance and its list of star target points.
 */
using System.Collections.Generic;

using UnityEngine;
using QuadeVo.AtoB;

public class AtoBReceiver : MonoBehaviour
{
	public static AtoBReceiver instance;

	public List<BezierPointInput> StarInputs;
	
	void Awake()
	{
		instance = this;
	}
}
