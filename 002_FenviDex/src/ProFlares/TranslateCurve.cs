/*
 * Moves a transform along axis by a curve sampled at elapsed time times speed, relative to its
 * starting local position.
 */
using UnityEngine;

namespace ProFlares
{
	public class TranslateCurve : MonoBehaviour {
		
		public Vector3 axis = Vector3.one;
		public AnimationCurve Curve = new AnimationCurve(new Keyframe(0.0F, 0.1F), new Keyframe(0.5F, 1.0F), new Keyframe(1.0F, 0.1F));
		public float speed = 0.3f;
		public WrapMode wrapMode;
		
		private Vector3 pos;
	
		private Transform thisTransform;
		
		// Use this for initialization
		void Start () 
		{
			thisTransform = transform;
			pos = thisTransform.localPosition;
			
			// Once Time.time*speed passes 1, this wrap mode governs the samples.
			Curve.postWrapMode = wrapMode;
		}

		private void Update () 
		{
			thisTransform.transform.localPosition = pos + axis * Curve.Evaluate(Time.time * speed);   
			
		}
	}
}
