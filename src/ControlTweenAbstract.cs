/*
 * Lets a MonoBehaviour start tweens through one-line wrappers and lets static helpers pause,
 * resume, count or stop the tweens it holds. The helpers look up the first ControlTweenAbstract on
 * a GameObject, pick entries with a case-insensitive prefix test on type plus method, and can walk
 * every descendant by recursing with includechildren set. Pause also keeps the unwaited part of a
 * pending start delay, so that a subclass loop can restart the countdown after Resume. Nothing
 * here advances or removes tweens; it only sets flags that an overriding subclass reads on its own
 * schedule.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

/// <summary>
/// Base for components that hold tweens. Each public tween method lets ValnorexTween fill m_tweens,
/// then RegisterVariables moves it into m_savedVariablesList. The static Pause, Resume, Count and
/// Stop only change flags on those entries, and removing entries is left to the subclass loop.
/// </summary>
public abstract class ControlTweenAbstract : MonoBehaviour
{
	/// <summary>
	/// One entry per registered tween. The static helpers change these entries in place, but no
	/// method in this class adds to the list, so filling it is up to the RegisterVariables
	/// override. Reset empties it.
	/// </summary>
	protected List<SavedVariables> m_savedVariablesList = new List<SavedVariables>();
	/// <summary>
	/// Scratch table that the ValnorexTween calls write into by ref. It must be filled before
	/// RegisterVariables reads it, so keep that call order in every wrapper.
	/// </summary>
	protected Hashtable m_tweens = new Hashtable();
	
	//-----------------------------------------------------------------------------
	//Public Functions
	//-----------------------------------------------------------------------------
	
	//Color/Alpha
	public void ValueTo (GameObject target, Hashtable args)
	{
		// In this class RegisterVariables is an empty virtual, so a tween started through these
		// wrappers is only kept when a subclass overrides it.
		ValnorexTween.ValueTo(target, args,   ref m_tweens);
		RegisterVariables();
	}
	
	/// <summary>
	/// The float overloads pass the main values directly, and the Hashtable overloads pass a full
	/// argument table. Both kinds end in the same registration step.
	/// </summary>
	public void FadeFrom (GameObject target, float alpha, float time)
	{
		ValnorexTween.FadeFrom(target, alpha, time, ref m_tweens);
		RegisterVariables();
	}
	
	public void FadeFrom (GameObject target, Hashtable args)
	{
		ValnorexTween.FadeFrom(target, args, ref m_tweens);
		RegisterVariables();
	}
	
	public void FadeTo (GameObject target, float alpha, float time)
	{
		ValnorexTween.FadeTo(target, alpha, time, ref m_tweens);
		RegisterVariables();
	}
	
	public void FadeTo (GameObject target, Hashtable args)
	{
		ValnorexTween.FadeTo(target, args, ref m_tweens);
		RegisterVariables();
	}
	
	public void ColorFrom (GameObject target, Color color, float time)
	{
		ValnorexTween.ColorFrom(target, color, time, ref m_tweens);
		RegisterVariables();
	}
	
	public void ColorFrom (GameObject target, Hashtable args)
	{
		ValnorexTween.ColorFrom(target, args, ref m_tweens);
		RegisterVariables();
	}
	
	public void ColorTo (GameObject target, Color color, float time)
	{
		ValnorexTween.ColorTo(target, color, time, ref m_tweens);
		RegisterVariables();
	}
	
	public void ColorTo (GameObject target, Hashtable args)
	{
		ValnorexTween.ColorTo(target, args, ref m_tweens);
		RegisterVariables();
	}
	
	//Rotation/Look
	public void LookFrom (GameObject target, Vector3 looktarget, float time)
	{
		ValnorexTween.LookFrom(target, looktarget, time, ref m_tweens);
		RegisterVariables();
	}
	
	public void LookFrom (GameObject target, Hashtable args)
	{
		ValnorexTween.LookFrom(target, args, ref m_tweens);
		RegisterVariables();
	}
	
	public void LookTo (GameObject target, Vector3 looktarget, float time)
	{
		ValnorexTween.LookTo(target, looktarget, time, ref m_tweens);
		RegisterVariables();
	}
	
	public void LookTo (GameObject target, Hashtable args)
	{
		ValnorexTween.LookTo(target, args, ref m_tweens);
		RegisterVariables();
	}
	
	//Move, From, Add, By
	public void MoveTo (GameObject target, Vector3 position, float time)
	{
		ValnorexTween.MoveTo(target, position, time, ref m_tweens);
		RegisterVariables();
	}
	
	public void MoveTo (GameObject target, Hashtable args)
	{
		ValnorexTween.MoveTo(target, args, ref m_tweens);
		RegisterVariables();
	}
	
	public void MoveFrom (GameObject target, Vector3 position, float time)
	{
		ValnorexTween.MoveFrom(target, position, time, ref m_tweens);
		RegisterVariables();
	}
	
	public void MoveFrom (GameObject target, Hashtable args)
	{
		ValnorexTween.MoveFrom(target, args, ref m_tweens);
		RegisterVariables();
	}
	
	public void MoveAdd (GameObject target, Vector3 amount, float time)
	{
		ValnorexTween.MoveAdd(target, amount, time, ref m_tweens);
		RegisterVariables();
	}
	
	public void MoveAdd (GameObject target, Hashtable args)
	{
		ValnorexTween.MoveAdd(target, args, ref m_tweens);
		RegisterVariables();
	}
	
	public void MoveBy (GameObject target, Vector3 amount, float time)
	{
		ValnorexTween.MoveBy(target, amount, time, ref m_tweens);
		RegisterVariables();
	}
	
	public void MoveBy (GameObject target, Hashtable args)
	{
		ValnorexTween.MoveBy(target, args, ref m_tweens);
		RegisterVariables();
	}
	
	//Scale/Rotation
	public void ScaleTo (GameObject target, Vector3 scale, float time)
	{
		ValnorexTween.ScaleTo(target, scale, time, ref m_tweens);
		RegisterVariables();
	}
	
	public void ScaleTo (GameObject target, Hashtable args)
	{
		ValnorexTween.ScaleTo(target, args, ref m_tweens);
		RegisterVariables();
	}
	
	public void ScaleFrom (GameObject target, Vector3 scale, float time)
	{
		ValnorexTween.ScaleFrom(target, scale, time, ref m_tweens);
		RegisterVariables();
	}
	
	public void ScaleFrom (GameObject target, Hashtable args)
	{
		ValnorexTween.ScaleFrom(target, args, ref m_tweens);
		RegisterVariables();
	}
	
	public void ScaleAdd (GameObject target, Vector3 amount, float time)
	{
		ValnorexTween.ScaleAdd(target, amount, time, ref m_tweens);
		RegisterVariables();
	}
	
	public void ScaleAdd (GameObject target, Hashtable args)
	{
		ValnorexTween.ScaleAdd(target, args, ref m_tweens);
		RegisterVariables();
	}
	
	public void ScaleBy (GameObject target, Vector3 amount, float time)
	{
		ValnorexTween.ScaleBy(target, amount, time, ref m_tweens);
		RegisterVariables();
	}
	
	public void ScaleBy (GameObject target, Hashtable args)
	{
		ValnorexTween.ScaleBy(target, args, ref m_tweens);
		RegisterVariables();
	}
	
	//Rotation
	public void RotateTo (GameObject target, Vector3 rotation, float time)
	{
		ValnorexTween.RotateTo(target, rotation, time, ref m_tweens);
		RegisterVariables();
	}
	
	public void RotateTo (GameObject target, Hashtable args)
	{
		ValnorexTween.RotateTo(target, args, ref m_tweens);
		RegisterVariables();
	}
	
	public void RotateFrom (GameObject target, Vector3 rotation, float time)
	{
		ValnorexTween.RotateFrom(target, rotation, time, ref m_tweens);
		RegisterVariables();
	}
	
	public void RotateFrom (GameObject target, Hashtable args)
	{
		ValnorexTween.RotateFrom(target, args, ref m_tweens);
		RegisterVariables();
	}
	
	public void RotateAdd (GameObject target, Vector3 amount, float time)
	{
		ValnorexTween.RotateAdd(target, amount, time, ref m_tweens);
		RegisterVariables();
	}
	
	public void RotateAdd (GameObject target, Hashtable args)
	{
		ValnorexTween.RotateAdd(target, args, ref m_tweens);
		RegisterVariables();
	}
	
	public void RotateBy (GameObject target, Vector3 amount, float time)
	{
		ValnorexTween.RotateBy(target, amount, time, ref m_tweens);
		RegisterVariables();
	}
	
	public void RotateBy (GameObject target, Hashtable args)
	{
		ValnorexTween.RotateBy(target, args, ref m_tweens);
		RegisterVariables();
	}
	
	//Shake
	public void ShakePosition (GameObject target, Vector3 amount, float time)
	{
		ValnorexTween.ShakePosition(target, amount, time, ref m_tweens);
		RegisterVariables();
	}
	
	public void ShakePosition (GameObject target, Hashtable args)
	{
		ValnorexTween.ShakePosition(target, args, ref m_tweens);
		RegisterVariables();
	}
	
	public void ShakeScale (GameObject target, Vector3 amount, float time)
	{
		ValnorexTween.ShakeScale(target, amount, time, ref m_tweens);
		RegisterVariables();
	}
	
	public void ShakeScale (GameObject target, Hashtable args)
	{
		ValnorexTween.ShakeScale(target, args, ref m_tweens);
		RegisterVariables();
	}
	
	public void ShakeRotation (GameObject target, Vector3 amount, float time)
	{
		ValnorexTween.ShakeRotation(target, amount, time, ref m_tweens);
		RegisterVariables();
	}
	
	public void ShakeRotation (GameObject target, Hashtable args)
	{
		ValnorexTween.ShakeRotation(target, args, ref m_tweens);
		RegisterVariables();
	}
	
	public void PunchPosition (GameObject target, Vector3 amount, float time)
	{
		ValnorexTween.PunchPosition(target, amount, time, ref m_tweens);
		RegisterVariables();
	}
	
	public void PunchPosition (GameObject target, Hashtable args)
	{
		ValnorexTween.PunchPosition(target, args, ref m_tweens);
		RegisterVariables();
	}
	
	public void PunchRotation (GameObject target, Vector3 amount, float time)
	{
		ValnorexTween.PunchRotation(target, amount, time, ref m_tweens);
		RegisterVariables();
	}
	
	public void PunchRotation (GameObject target, Hashtable args)
	{
		ValnorexTween.PunchRotation(target, args, ref m_tweens);
		RegisterVariables();
	}
	
	public void PunchScale (GameObject target, Vector3 amount, float time)
	{
		ValnorexTween.PunchScale(target, amount, time, ref m_tweens);
		RegisterVariables();
	}
	
	public void PunchScale (GameObject target, Hashtable args)
	{
		ValnorexTween.PunchScale(target, args, ref m_tweens);
		RegisterVariables();
	}
	
	/// <summary>
	/// Clears isPaused on every entry of the component found on target, and does nothing when there
	/// is none. Delay time is not restored here, because Pause already shortened delay and zeroed
	/// delayStarted. The subclass start loop then restarts the countdown with what is left.
	/// </summary>
	public static void Resume(GameObject target)
	{
		ControlTweenAbstract control = target.GetComponent<ControlTweenAbstract>();
		if (control != null)
		{
			foreach (SavedVariables i_savedVar in control.m_savedVariablesList)
			{
				if (i_savedVar.isPaused)
				{
					i_savedVar.isPaused = false;
				}
			}
		}
	}
	
	/// <summary>
	/// The recursive call passes true, so every descendant is resumed, not just direct children.
	/// Passing false acts like Resume(target).
	/// </summary>
	public static void Resume(GameObject target, bool includechildren)
	{
		Resume(target);
		if (includechildren)
		{
			foreach (Transform child in target.transform)
			{
				Resume(child.gameObject, true);
			}
		}
	}
	
	/// <summary>
	/// Only entries that match the type prefix and are currently paused are changed; all others
	/// keep their state.
	/// </summary>
	public static void Resume(GameObject target, string type)
	{
		ControlTweenAbstract control = target.GetComponent<ControlTweenAbstract>();
		if (control != null)
		{
			foreach (SavedVariables i_savedVar in control.m_savedVariablesList)
			{
				string savedType = i_savedVar.type + i_savedVar.method;
				// The type filter is a case-insensitive prefix match on type plus method: "move"
				// matches "moveto" and "moveby", while "moveto" matches only the first. A filter
				// longer than type plus method matches nothing.
				savedType = savedType.Substring(0, Mathf.Min(type.Length, savedType.Length));
				if (savedType.ToLower() == type.ToLower() && i_savedVar.isPaused)
				{
					i_savedVar.isPaused = false;
				}
			}
		}
	}
	
	/// <summary>
	/// Applies the same prefix filter as Resume(target, type) to target, then to each descendant
	/// through the recursive call.
	/// </summary>
	public static void Resume(GameObject target, string type, bool includechildren)
	{
		ControlTweenAbstract control = target.GetComponent<ControlTweenAbstract>();
		if (control != null)
		{
			foreach (SavedVariables i_savedVar in control.m_savedVariablesList)
			{
				string savedType = i_savedVar.type + i_savedVar.method;
				savedType = savedType.Substring(0, Mathf.Min(type.Length, savedType.Length));
				if (savedType.ToLower() == type.ToLower() && i_savedVar.isPaused)
				{
					i_savedVar.isPaused = false;
				}
			}
		}
		if (includechildren)
		{
			foreach (Transform child in target.transform)
			{
				Resume(child.gameObject, type, true);
			}
		}
	}
	
	/// <summary>
	/// Marks every entry paused, including ones already paused or not yet started. An entry still
	/// in its first delay, with the countdown begun, first has the real time already waited
	/// subtracted. Example: delay 2 started at 10 and paused at 11.5 leaves delay 0.5 and
	/// delayStarted 0, so after Resume the wait starts again from 0.5.
	/// </summary>
	public static void Pause (GameObject target)
	{
		ControlTweenAbstract control = target.GetComponent<ControlTweenAbstract>();
		if (control != null)
		{
			foreach (SavedVariables i_savedVar in control.m_savedVariablesList)
			{
				// delayStarted of 0 means the countdown has not begun. Subtracting then would
				// remove the whole time since startup from delay.
				if (i_savedVar.delay > 0  &&  i_savedVar.firstTime  &&  i_savedVar.delayStarted != 0)
				{
					i_savedVar.delay -= (Time.realtimeSinceStartup - i_savedVar.delayStarted);
					// Zeroing delayStarted makes the subclass start loop record a fresh start time
					// once the entry is unpaused.
					i_savedVar.delayStarted = 0;
				}
				i_savedVar.isPaused = true;
			}
		}
	}
	
	/// <summary>
	/// Recurses with true, so the whole hierarchy under target is paused.
	/// </summary>
	public static void Pause (GameObject target, bool includechildren)
	{
		Pause(target);
		if (includechildren)
		{
			foreach (Transform child in target.transform)
			{
				Pause(child.gameObject, true);
			}
		}
	}
	
	/// <summary>
	/// Does the same delay bookkeeping as Pause(target), but only for entries whose type plus
	/// method starts with the filter. Example: type "rotate" and method "to" give "rotateto", which
	/// a filter of "ROT" matches after lowercasing.
	/// </summary>
	public static void Pause (GameObject target, string type)
	{
		ControlTweenAbstract control = target.GetComponent<ControlTweenAbstract>();
		if (control != null)
		{
			foreach (SavedVariables i_savedVar in control.m_savedVariablesList)
			{
				string savedType = i_savedVar.type + i_savedVar.method;
				savedType = savedType.Substring(0, Mathf.Min(type.Length, savedType.Length));
				if (savedType.ToLower() == type.ToLower())
				{
					if (i_savedVar.delay > 0  &&  i_savedVar.firstTime  &&  i_savedVar.delayStarted != 0)
					{
						i_savedVar.delay -= (Time.realtimeSinceStartup - i_savedVar.delayStarted);
						i_savedVar.delayStarted = 0;
					}
					i_savedVar.isPaused = true;
				}
			}
		}
	}
	
	/// <summary>
	/// Runs the same filtered pause on target, then on every descendant through the recursive call.
	/// </summary>
	public static void Pause (GameObject target, string type, bool includechildren)
	{
		ControlTweenAbstract control = target.GetComponent<ControlTweenAbstract>();
		if (control != null)
		{
			foreach (SavedVariables i_savedVar in control.m_savedVariablesList)
			{
				string savedType = i_savedVar.type + i_savedVar.method;
				savedType = savedType.Substring(0, Mathf.Min(type.Length, savedType.Length));
				if (savedType.ToLower() == type.ToLower())
				{
					if (i_savedVar.delay > 0  &&  i_savedVar.firstTime  &&  i_savedVar.delayStarted != 0)
					{
						i_savedVar.delay -= (Time.realtimeSinceStartup - i_savedVar.delayStarted);
						i_savedVar.delayStarted = 0;
					}
					i_savedVar.isPaused = true;
				}
			}
		}
		if (includechildren)
		{
			foreach (Transform child in target.transform)
			{
				Pause(child.gameObject, type, true);
			}
		}
	}
	
	/// <summary>
	/// Counts every entry, including any already marked terminate that a subclass loop has not yet
	/// removed. Returns 0 when target has no component.
	/// </summary>
	public static int Count (GameObject target)
	{
		ControlTweenAbstract control = target.GetComponent<ControlTweenAbstract>();
		if (control != null)
		{
			return control.m_savedVariablesList.Count;
		}
		return 0;
	}
	
	/// <summary>
	/// Uses the same prefix test as the other type filters, so a short filter such as "move" counts
	/// moveto, moveby and any other move entries together.
	/// </summary>
	public static int Count (GameObject target, string type)
	{
		int count = 0;
		ControlTweenAbstract control = target.GetComponent<ControlTweenAbstract>();
		if (control != null)
		{
			foreach (SavedVariables i_savedVar in control.m_savedVariablesList)
			{
				string savedType = i_savedVar.type + i_savedVar.method;
				savedType = savedType.Substring(0, Mathf.Min(type.Length, savedType.Length));
				if (savedType.ToLower() == type.ToLower())
				{
					count ++;
				}
			}
		}
		return count;
	}
	
	/// <summary>
	/// Delegates to DestroyAllTweens, which is empty in this class, so the effect comes from a
	/// subclass override. Entries leave the list only when the subclass loop removes them.
	/// </summary>
	public static void Stop (GameObject target)
	{
		ControlTweenAbstract control = target.GetComponent<ControlTweenAbstract>();
		if (control != null)
		{
			control.DestroyAllTweens();
		}
	}
	
	/// <summary>
	/// Recurses with true, so the whole hierarchy under target is stopped.
	/// </summary>
	public static void Stop (GameObject target, bool includechildren)
	{
		Stop(target);
		if (includechildren)
		{
			foreach (Transform child in target.transform)
			{
				Stop(child.gameObject, true);
			}
		}
	}
	
	/// <summary>
	/// Marks matching entries terminate and gives back rigidbody kinematic state where the entry's
	/// flag records it. Only target itself is searched, and entries stay listed until a subclass
	/// loop removes them.
	/// </summary>
	public static void Stop (GameObject target, string type)
	{
		ControlTweenAbstract control = target.GetComponent<ControlTweenAbstract>();
		if (control != null)
		{
			foreach (SavedVariables i_savedVar in control.m_savedVariablesList)
			{
				string savedType = i_savedVar.type + i_savedVar.method;
				savedType = savedType.Substring(0, Mathf.Min(type.Length, savedType.Length));
				if (savedType.ToLower() == type.ToLower())
				{
					i_savedVar.terminate = true;
					DisableKinematic(i_savedVar);
				}
			}
		}
	}
	
	/// <summary>
	/// Runs the same filtered stop on target, then on every descendant through the recursive call.
	/// </summary>
	public static void Stop (GameObject target, string type, bool includechildren)
	{
		ControlTweenAbstract control = target.GetComponent<ControlTweenAbstract>();
		if (control != null)
		{
			foreach (SavedVariables i_savedVar in control.m_savedVariablesList)
			{
				string savedType = i_savedVar.type + i_savedVar.method;
				savedType = savedType.Substring(0, Mathf.Min(type.Length, savedType.Length));
				if (savedType.ToLower() == type.ToLower())
				{
					i_savedVar.terminate = true;
					DisableKinematic(i_savedVar);
				}
			}
		}
		if (includechildren)
		{
			foreach (Transform child in target.transform)
			{
				Stop(child.gameObject, type, true);
			}
		}
	}
	
	/// <summary>
	/// Override point for Stop(target); a subclass marks all its entries here.
	/// </summary>
	protected virtual void DestroyAllTweens()
	{
		
	}
	
	/// <summary>
	/// Acts only when the entry's kinematic flag is set and the target's rigidbody is still
	/// kinematic. It clears both, so a second call on the same entry changes nothing.
	/// </summary>
	public static void DisableKinematic(SavedVariables i_savedVar)
	{
		if (i_savedVar.kinematic && i_savedVar.target.rigidbody.isKinematic == true)
		{
			i_savedVar.kinematic = false;
			i_savedVar.target.rigidbody.isKinematic = false;
		}
	}
	
	//-----------------------------------------------------------------------------
	//Private Functions
	//-----------------------------------------------------------------------------
	
	//Store tween parameters to BucketList and Reset m_tweens
	protected virtual void RegisterVariables()
	{

	}
	
	/// <summary>
	/// Empties the list without marking entries terminate or touching kinematic state. Unity also
	/// calls a MonoBehaviour method named Reset in the editor when the component is added or reset.
	/// </summary>
	public void Reset()
	{
		m_savedVariablesList.Clear();
	}
	
	/// <summary>
	/// SavedVariables is a class, so the entries reached in foreach loops are the stored objects,
	/// and flag changes made there persist. Serializable lets Unity serialize its public fields.
	/// </summary>
	[System.Serializable]
	public class SavedVariables
	{
		public string id;
		/// <summary>
		/// type and method are joined for the prefix filters of Pause, Resume, Count and Stop. type
		/// alone is compared with lowercase names in the physics subclass's look step.
		/// </summary>
		public string type;						//Scale, Rotation, Shake, Punch, Color or Sound
		public string method;					//The type of tween method: to, from, by or add
		public ValnorexTween.EaseType easeType;	//Specify an enumerator indicating the type of easing to be used
		public float time;						//The time in seconds the animation will take to complete
		/// <summary>
		/// Pause lowers this by the time already waited, so after a pause it holds the remaining
		/// delay rather than the original one.
		/// </summary>
		public float delay;						//The time in seconds the animation will wait before beginning
		public ValnorexTween.LoopType loopType;	//Whether to loop the animation and which style of looping to use
		public bool isRunning;					//Check if running
		/// <summary>
		/// Set by Pause and cleared by Resume; the subclass loops skip paused entries both when
		/// starting and when updating.
		/// </summary>
		public bool isPaused;					//Check if paused
		/// <summary>
		/// Set by the Stop paths and DestroyAllTweens; the subclass loops collect such entries and
		/// remove them after each pass.
		/// </summary>
		public bool terminate;					//Check if dead
		
		public string _name;					//The custom name
		public bool useRealTime;				//Use Realtime !!!
		public float runningTime;				//The time in seconds the animation has been running
		public float percentage;				//The percentage the animation has completed
		/// <summary>
		/// Holds the realtime value when the countdown began, or 0 when it has not begun or Pause
		/// reset it.
		/// </summary>
		public float delayStarted;				//Kickstart the delayStarted
		/// <summary>
		/// DisableKinematic reads and clears this together with the rigidbody's isKinematic.
		/// </summary>
		public bool kinematic;					//Check if kinematic active
		
		public bool isLocal;					//Which coordinate type to use
		public bool loop;						//Whether the animation will loop
		public bool reverse;					//Indicates whether the animation will normally play in reverse
		public bool wasPaused;
		public bool physics;					//Check if physics used
		
		/// <summary>
		/// The physics subclass looks for a "looktarget" key here to decide whether to run look
		/// updates.
		/// </summary>
		public Hashtable tweenArguments;		//Store all Tween parameters
		
		public Space space;						//Which coordinate type to use
		
		public ValnorexTween.EasingFunction ease;	//Easing Function (i.e. ControlTween.linear)
		public ValnorexTween.ApplyTween apply;		//Function to update each type of value (i.e. Controltween.ApplyValnorexTween)
		public AudioSource audioSource;			//The audioSource component attached to the object
		public Vector3[] vector3s;				//Temporary Vector3s
		public Vector2[] vector2s;				//Temporary Vector2s
		public Color[,] colors;					//Temporary Colors
		public float[] floats;					//Temporary Floats
		public Rect[] rects;					//Temporary Rectangles
		public ValnorexTween.CRSpline path;		//Array of Nodes {from, to}
		public Vector3 preUpdate;
		public Vector3 postUpdate;
		public ValnorexTween.NamedValueColor namedcolorvalue; //Which color value to perform the tween on
		
		public float lastRealTime;				//Elapse Real Time since launching game
		
		public GameObject target;				//Reference to you game object { GameObject.name }
		
		public Transform targetTransform;		//Reference to your transform { transform }
		
		/// <summary>
		/// Stays true until the start loop has started the entry; Pause only adjusts delay while
		/// this is true.
		/// </summary>
		public bool firstTime = true;			//Check if if firstTime coScript found
		
		//-----------------------------------------------------------------------------
		// Callback functions
		//-----------------------------------------------------------------------------
		
		public Callback m_callbackStart;
		public Callback m_callbackUpdate;
		public Callback m_callbackComplete;
		public Callback<object> m_callbackWithArgsStart;
		public Callback<object> m_callbackWithArgsUpdate;
		public Callback<object> m_callbackWithArgsComplete;
		public object m_callbackArgStart;
		public object m_callbackArgUpdate;
		public object m_callbackArgComplete;
	}
}
