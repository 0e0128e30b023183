/*
 * Extension methods on a legacy Animation component that start a named clip at a chosen offset.
 * Each method sets the clip's AnimationState.time first, then hands the clip to Play, PlayQueued,
 * CrossFade or CrossFadeQueued. The RandomPos variants pick a uniform offset within the clip
 * length and return it. The ForcedTime variants use an offset from the caller, capped at the clip
 * length.
 */
using System;
using UnityEngine;

namespace BriteLix
{
	public static class AnimationExtention
	{
		public static float PlayRandomPos(this Animation animation, string i_AnimName)
		{
			float l_RandomTime = 0.0f;
			// The indexer yields null for a name the component doesn't hold. In that case no time
			// is set, Play is still called with the name, and 0 is returned.
			if(animation[i_AnimName] != null)
			{
				// The offset can be anywhere from 0 to the full clip length, so a 2-second clip
				// might start at 1.37 s.
				l_RandomTime = UnityEngine.Random.Range(0.0f, animation[i_AnimName].length);
				animation[i_AnimName].time = l_RandomTime;
			}
			animation.Play(i_AnimName);
			return l_RandomTime;
		}

		public static void PlayForcedTime(this Animation animation, string i_AnimName, float i_Time)
		{
			if(animation[i_AnimName] != null)
			{
				// Only the upper end is capped. Asking for 5 s on a 2 s clip starts it at 2 s,
				// while smaller values pass through unchanged.
				animation[i_AnimName].time = Mathf.Min(i_Time, animation[i_AnimName].length);
			}
			animation.Play(i_AnimName);
		}

		public static float PlayQueuedRandomPos(this Animation animation, string i_AnimName)
		{
			float l_RandomTime = 0.0f;
			if(animation[i_AnimName] != null)
			{
				l_RandomTime = UnityEngine.Random.Range(0.0f, animation[i_AnimName].length);
				animation[i_AnimName].time = l_RandomTime;
			}
			animation.PlayQueued(i_AnimName);
			return l_RandomTime;
		}

		public static void PlayQueuedForcedTime(this Animation animation, string i_AnimName, float i_Time)
		{
			if(animation[i_AnimName] != null)
			{
				animation[i_AnimName].time = Mathf.Min(i_Time, animation[i_AnimName].length);
			}
			animation.PlayQueued(i_AnimName);
		}

		public static float CrossFadeRandomPos(this Animation animation, string i_AnimName, float i_FadeLength)
		{
			float l_RandomTime = 0.0f;
			if(animation[i_AnimName] != null)
			{
				l_RandomTime = UnityEngine.Random.Range(0.0f, animation[i_AnimName].length);
				animation[i_AnimName].time = l_RandomTime;
			}
			animation.CrossFade(i_AnimName, i_FadeLength);
			return l_RandomTime;
		}

		public static void CrossFadeForcedTime(this Animation animation, string i_AnimName, float i_FadeLength, float i_Time)
		{
			if(animation[i_AnimName] != null)
			{
				animation[i_AnimName].time = Mathf.Min(i_Time, animation[i_AnimName].length);
			}
			animation.CrossFade(i_AnimName, i_FadeLength);
		}

		public static float CrossFadeQueuedRandomPos(this Animation animation, string i_AnimName, float i_FadeLength)
		{
			float l_RandomTime = 0.0f;
			if(animation[i_AnimName] != null)
			{
				l_RandomTime = UnityEngine.Random.Range(0.0f, animation[i_AnimName].length);
				animation[i_AnimName].time = l_RandomTime;
			}
			animation.CrossFadeQueued(i_AnimName, i_FadeLength);
			return l_RandomTime;
		}

		public static void CrossFadeQueuedForcedTime(this Animation animation, string i_AnimName, float i_FadeLength, float i_Time)
		{
			if(animation[i_AnimName] != null)
			{
				animation[i_AnimName].time = Mathf.Min(i_Time, animation[i_AnimName].length);
			}
			animation.CrossFadeQueued(i_AnimName, i_FadeLength);
		}
	}
}
