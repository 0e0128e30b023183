// Stand-in for the ValnorexTween tween library: the builders put a tween's arguments into a table,
// RetrieveArgs turns the table into a ControlTweenAbstract.SavedVariables entry, and the owner (ControlTweenForPhysic)
// steps that entry with TweenStart, TweenUpdate, TweenComplete and LookUpdate. It steps the game's own type, so it is
// compiled into the game's assembly (src/Game.csproj), not into Stubs.
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using SV = ControlTweenAbstract.SavedVariables;

public static class ValnorexTween
{
    // the game passes no ease type and no loop type: every tween is linear and runs once
    public enum EaseType { linear }

    public enum LoopType { none }

    // material colour names; the tweens here drive the main colour (_Color)
    public enum NamedValueColor { _Color, _SpecColor, _Emission, _ReflectColor }

    public delegate float EasingFunction(float start, float end, float value);

    public delegate void ApplyTween(SV sv);

    // path tweens are not called by the game; the type stands for SavedVariables.path
    public class CRSpline { }

    //-----------------------------------------------------------------------------
    // Builders: fill `tweens` with the target, the type, the method and the arguments; nothing starts here
    //-----------------------------------------------------------------------------

    public static void ValueTo(GameObject target, Hashtable args, ref Hashtable tweens) { Build(target, args, "value", "to", ref tweens); }

    public static void FadeFrom(GameObject target, float alpha, float time, ref Hashtable tweens) { FadeFrom(target, Hash("alpha", alpha, "time", time), ref tweens); }
    public static void FadeFrom(GameObject target, Hashtable args, ref Hashtable tweens) { Build(target, args, "color", "from", ref tweens); }
    public static void FadeTo(GameObject target, float alpha, float time, ref Hashtable tweens) { FadeTo(target, Hash("alpha", alpha, "time", time), ref tweens); }
    public static void FadeTo(GameObject target, Hashtable args, ref Hashtable tweens) { Build(target, args, "color", "to", ref tweens); }
    public static void ColorFrom(GameObject target, Color color, float time, ref Hashtable tweens) { ColorFrom(target, Hash("color", color, "time", time), ref tweens); }
    public static void ColorFrom(GameObject target, Hashtable args, ref Hashtable tweens) { Build(target, args, "color", "from", ref tweens); }
    public static void ColorTo(GameObject target, Color color, float time, ref Hashtable tweens) { ColorTo(target, Hash("color", color, "time", time), ref tweens); }
    public static void ColorTo(GameObject target, Hashtable args, ref Hashtable tweens) { Build(target, args, "color", "to", ref tweens); }

    public static void LookFrom(GameObject target, Vector3 looktarget, float time, ref Hashtable tweens) { LookFrom(target, Hash("looktarget", looktarget, "time", time), ref tweens); }
    public static void LookFrom(GameObject target, Hashtable args, ref Hashtable tweens) { Build(target, args, "look", "from", ref tweens); }
    public static void LookTo(GameObject target, Vector3 looktarget, float time, ref Hashtable tweens) { LookTo(target, Hash("looktarget", looktarget, "time", time), ref tweens); }
    public static void LookTo(GameObject target, Hashtable args, ref Hashtable tweens) { Build(target, args, "look", "to", ref tweens); }

    public static void MoveTo(GameObject target, Vector3 position, float time, ref Hashtable tweens) { MoveTo(target, Hash("position", position, "time", time), ref tweens); }
    public static void MoveTo(GameObject target, Hashtable args, ref Hashtable tweens) { Build(target, args, "move", "to", ref tweens); }
    public static void MoveFrom(GameObject target, Vector3 position, float time, ref Hashtable tweens) { MoveFrom(target, Hash("position", position, "time", time), ref tweens); }
    public static void MoveFrom(GameObject target, Hashtable args, ref Hashtable tweens) { Build(target, args, "move", "from", ref tweens); }
    public static void MoveAdd(GameObject target, Vector3 amount, float time, ref Hashtable tweens) { MoveAdd(target, Hash("amount", amount, "time", time), ref tweens); }
    public static void MoveAdd(GameObject target, Hashtable args, ref Hashtable tweens) { Build(target, args, "move", "add", ref tweens); }
    public static void MoveBy(GameObject target, Vector3 amount, float time, ref Hashtable tweens) { MoveBy(target, Hash("amount", amount, "time", time), ref tweens); }
    public static void MoveBy(GameObject target, Hashtable args, ref Hashtable tweens) { Build(target, args, "move", "by", ref tweens); }

    public static void ScaleTo(GameObject target, Vector3 scale, float time, ref Hashtable tweens) { ScaleTo(target, Hash("scale", scale, "time", time), ref tweens); }
    public static void ScaleTo(GameObject target, Hashtable args, ref Hashtable tweens) { Build(target, args, "scale", "to", ref tweens); }
    public static void ScaleFrom(GameObject target, Vector3 scale, float time, ref Hashtable tweens) { ScaleFrom(target, Hash("scale", scale, "time", time), ref tweens); }
    public static void ScaleFrom(GameObject target, Hashtable args, ref Hashtable tweens) { Build(target, args, "scale", "from", ref tweens); }
    public static void ScaleAdd(GameObject target, Vector3 amount, float time, ref Hashtable tweens) { ScaleAdd(target, Hash("amount", amount, "time", time), ref tweens); }
    public static void ScaleAdd(GameObject target, Hashtable args, ref Hashtable tweens) { Build(target, args, "scale", "add", ref tweens); }
    public static void ScaleBy(GameObject target, Vector3 amount, float time, ref Hashtable tweens) { ScaleBy(target, Hash("amount", amount, "time", time), ref tweens); }
    public static void ScaleBy(GameObject target, Hashtable args, ref Hashtable tweens) { Build(target, args, "scale", "by", ref tweens); }

    public static void RotateTo(GameObject target, Vector3 rotation, float time, ref Hashtable tweens) { RotateTo(target, Hash("rotation", rotation, "time", time), ref tweens); }
    public static void RotateTo(GameObject target, Hashtable args, ref Hashtable tweens) { Build(target, args, "rotate", "to", ref tweens); }
    public static void RotateFrom(GameObject target, Vector3 rotation, float time, ref Hashtable tweens) { RotateFrom(target, Hash("rotation", rotation, "time", time), ref tweens); }
    public static void RotateFrom(GameObject target, Hashtable args, ref Hashtable tweens) { Build(target, args, "rotate", "from", ref tweens); }
    public static void RotateAdd(GameObject target, Vector3 amount, float time, ref Hashtable tweens) { RotateAdd(target, Hash("amount", amount, "time", time), ref tweens); }
    public static void RotateAdd(GameObject target, Hashtable args, ref Hashtable tweens) { Build(target, args, "rotate", "add", ref tweens); }
    // the amount of RotateBy is in whole turns
    public static void RotateBy(GameObject target, Vector3 amount, float time, ref Hashtable tweens) { RotateBy(target, Hash("amount", amount, "time", time), ref tweens); }
    public static void RotateBy(GameObject target, Hashtable args, ref Hashtable tweens) { Build(target, args, "rotate", "by", ref tweens); }

    public static void ShakePosition(GameObject target, Vector3 amount, float time, ref Hashtable tweens) { ShakePosition(target, Hash("amount", amount, "time", time), ref tweens); }
    public static void ShakePosition(GameObject target, Hashtable args, ref Hashtable tweens) { Build(target, args, "shake", "position", ref tweens); }
    public static void ShakeScale(GameObject target, Vector3 amount, float time, ref Hashtable tweens) { ShakeScale(target, Hash("amount", amount, "time", time), ref tweens); }
    public static void ShakeScale(GameObject target, Hashtable args, ref Hashtable tweens) { Build(target, args, "shake", "scale", ref tweens); }
    public static void ShakeRotation(GameObject target, Vector3 amount, float time, ref Hashtable tweens) { ShakeRotation(target, Hash("amount", amount, "time", time), ref tweens); }
    public static void ShakeRotation(GameObject target, Hashtable args, ref Hashtable tweens) { Build(target, args, "shake", "rotation", ref tweens); }

    public static void PunchPosition(GameObject target, Vector3 amount, float time, ref Hashtable tweens) { PunchPosition(target, Hash("amount", amount, "time", time), ref tweens); }
    public static void PunchPosition(GameObject target, Hashtable args, ref Hashtable tweens) { Build(target, args, "punch", "position", ref tweens); }
    public static void PunchRotation(GameObject target, Vector3 amount, float time, ref Hashtable tweens) { PunchRotation(target, Hash("amount", amount, "time", time), ref tweens); }
    public static void PunchRotation(GameObject target, Hashtable args, ref Hashtable tweens) { Build(target, args, "punch", "rotation", ref tweens); }
    public static void PunchScale(GameObject target, Vector3 amount, float time, ref Hashtable tweens) { PunchScale(target, Hash("amount", amount, "time", time), ref tweens); }
    public static void PunchScale(GameObject target, Hashtable args, ref Hashtable tweens) { Build(target, args, "punch", "scale", ref tweens); }

    static Hashtable Hash(params object[] keysAndValues)
    {
        Hashtable h = new Hashtable();
        for (int i = 0; i < keysAndValues.Length; i += 2) h[keysAndValues[i]] = keysAndValues[i + 1];
        return h;
    }

    // argument names are read in lower case
    static void Build(GameObject target, Hashtable args, string type, string method, ref Hashtable tweens)
    {
        Hashtable h = new Hashtable();
        foreach (DictionaryEntry e in args) h[e.Key.ToString().ToLower()] = e.Value;
        h["target"] = target;
        h["type"] = type;
        h["method"] = method;
        tweens = h;
    }

    //-----------------------------------------------------------------------------
    // Stepping
    //-----------------------------------------------------------------------------

    static int s_LastId;

    public static void RetrieveArgs(Hashtable tweens, List<SV> list)
    {
        Hashtable a = (Hashtable)tweens.Clone();
        tweens.Clear();
        SV sv = new SV();
        sv.tweenArguments = a;
        sv.target = (GameObject)a["target"];
        sv.targetTransform = sv.target.transform;
        sv.type = (string)a["type"];
        sv.method = (string)a["method"];
        sv.id = (++s_LastId).ToString();
        sv._name = a["name"] as string;
        sv.time = Mathf.Max(0f, Float(a, "time", 1f));
        sv.delay = Float(a, "delay", 0f);
        sv.ease = (start, end, value) => start + (end - start) * value;
        sv.isLocal = a.Contains("islocal") && (bool)a["islocal"];
        sv.space = a.Contains("space") ? Parse<Space>(a["space"]) : Space.Self;
        sv.useRealTime = a.Contains("ignoretimescale") && (bool)a["ignoretimescale"];
        sv.m_callbackStart = a["onstart"] as Callback;
        sv.m_callbackUpdate = a["onupdate"] as Callback;
        sv.m_callbackComplete = a["oncomplete"] as Callback;
        sv.m_callbackWithArgsStart = a["onstart"] as Callback<object>;
        sv.m_callbackWithArgsUpdate = a["onupdate"] as Callback<object>;
        sv.m_callbackWithArgsComplete = a["oncomplete"] as Callback<object>;
        sv.m_callbackArgStart = a["onstartparams"];
        sv.m_callbackArgUpdate = a["onupdateparams"];
        sv.m_callbackArgComplete = a["oncompleteparams"];
        list.Add(sv);
    }

    // true drops the entry (its target is gone); an older running tween of the same kind on the same target ends
    public static bool TweenStart(List<SV> all, ref SV sv, List<SV> terminateList)
    {
        if (sv.target == null) return true;
        foreach (SV o in all)
        {
            if (o != sv && o.isRunning && !o.terminate && o.target == sv.target && o.type == sv.type && o.method == sv.method && sv.type != "value")
            {
                o.terminate = true;
                ControlTweenAbstract.DisableKinematic(o);
                terminateList.Add(o);
            }
        }

        Transform t = sv.targetTransform;
        Hashtable a = sv.tweenArguments;
        string m = sv.method;
        bool relative = m == "add" || m == "by";
        switch (sv.type)
        {
            case "move":
                if (relative) sv.isLocal = false;
                Vector3 p0 = Get(t, "position", sv.isLocal);
                Vector3 amount = relative ? V(a, "amount") : Vector3.zero;
                Pair(sv, p0, relative ? p0 + (sv.space == Space.Self ? t.rotation * amount : amount) : V(a, "position"), ApplyTo);
                break;
            case "scale":
                Vector3 s0 = t.localScale, s = V(a, relative ? "amount" : "scale");
                Pair(sv, s0, m == "add" ? s0 + s : m == "by" ? Vector3.Scale(s0, s) : s, ApplyTo);
                break;
            case "rotate":
                if (relative)
                    Pair(sv, Vector3.zero, m == "by" ? V(a, "amount") * 360f : V(a, "amount"), ApplyRotateAdd);
                else
                {
                    Vector3 r0 = Get(t, "rotation", sv.isLocal);
                    Pair(sv, r0, Toward(r0, V(a, "rotation")), ApplyTo);
                }
                break;
            case "look":
                sv.isLocal = false;
                Pair(sv, t.eulerAngles, LookAngles(t, a), ApplyTo);
                break;
            case "color":
                Renderer[] rs = sv.target.GetComponentsInChildren<Renderer>();
                sv.colors = new Color[rs.Length, 3];
                for (int i = 0; i < rs.Length; i++)
                {
                    Color c0 = rs[i].material.color, c1 = a.Contains("color") ? (Color)a["color"] : c0;
                    c1.r = Float(a, "r", c1.r);
                    c1.g = Float(a, "g", c1.g);
                    c1.b = Float(a, "b", c1.b);
                    c1.a = Float(a, "a", Float(a, "alpha", c1.a));
                    sv.colors[i, 0] = m == "from" ? c1 : c0;
                    sv.colors[i, 1] = sv.colors[i, 2] = m == "from" ? c0 : c1;
                }
                sv.apply = ApplyColor;
                break;
            case "value":
                object f = a["from"], to = a["to"];
                if (f is Vector3) sv.vector3s = new Vector3[] { (Vector3)f, (Vector3)to };
                else if (f is Vector2) sv.vector2s = new Vector2[] { (Vector2)f, (Vector2)to };
                else if (f is Color) sv.colors = new Color[,] { { (Color)f, (Color)to, (Color)f } };
                else if (f is Rect) sv.rects = new Rect[] { (Rect)f, (Rect)to };
                else sv.floats = new float[] { Convert.ToSingle(f), Convert.ToSingle(to) };
                sv.apply = ApplyValue;
                break;
            default: // shake and punch: from the current state, by "amount"; the last punch offset in [2]
                sv.vector3s = new Vector3[] { Get(t, m, sv.isLocal), V(a, "amount"), Vector3.zero };
                sv.apply = sv.type == "shake" ? (ApplyTween)ApplyShake : ApplyPunch;
                break;
        }

        // a tween that moves or turns a body takes it from physics until it ends
        Rigidbody body = sv.target.rigidbody;
        bool drives = sv.type == "move" || sv.type == "rotate" || sv.type == "look" || ((sv.type == "shake" || sv.type == "punch") && m != "scale");
        if (drives && body != null && !body.isKinematic)
        {
            body.isKinematic = true;
            sv.kinematic = true;
            sv.physics = true;
        }

        sv.percentage = 0f;
        sv.runningTime = 0f;
        sv.lastRealTime = Time.realtimeSinceStartup;
        if (m == "from") sv.apply(sv);
        Call(sv.m_callbackStart, sv.m_callbackWithArgsStart, sv.m_callbackArgStart);
        sv.isRunning = true;
        return false;
    }

    public static void TweenUpdate(ref SV sv)
    {
        float now = Time.realtimeSinceStartup;
        sv.runningTime += sv.useRealTime ? now - sv.lastRealTime : Time.deltaTime;
        sv.lastRealTime = now;
        float done = sv.time > 0f ? sv.runningTime / sv.time : 1f;
        sv.percentage = Mathf.Clamp01(done);
        sv.apply(sv);
        Call(sv.m_callbackUpdate, sv.m_callbackWithArgsUpdate, sv.m_callbackArgUpdate);
    }

    // true: the tween is over
    public static bool TweenComplete(ref SV sv)
    {
        sv.percentage = 1f;
        sv.apply(sv);
        Call(sv.m_callbackComplete, sv.m_callbackWithArgsComplete, sv.m_callbackArgComplete);
        sv.runningTime = 0f;
        sv.isRunning = false;
        ControlTweenAbstract.DisableKinematic(sv);
        return true;
    }

    // turns `target` toward "looktarget" (a point or a Transform), at once or over "looktime", about "axis" alone if given
    public static void LookUpdate(GameObject target, Hashtable args)
    {
        Transform t = target.transform;
        Vector3 cur = t.eulerAngles;
        float lookTime = Float(args, "looktime", 0f);
        float k = lookTime > 0f ? Mathf.Clamp01(Time.deltaTime / lookTime) : 1f;
        t.eulerAngles = cur + (LookAngles(t, args) - cur) * k;
    }

    //-----------------------------------------------------------------------------
    // Helpers
    //-----------------------------------------------------------------------------

    static void Call(Callback callback, Callback<object> withArg, object arg)
    {
        if (callback != null) callback();
        if (withArg != null) withArg(arg);
    }

    static float Float(Hashtable a, string key, float byDefault) { return a.Contains(key) ? Convert.ToSingle(a[key]) : byDefault; }

    static Vector3 V(Hashtable a, string key) { return (Vector3)a[key]; }

    static T Parse<T>(object value) where T : struct { return value is string ? (T)Enum.Parse(typeof(T), (string)value, true) : (T)value; }

    // vector3s: {from, to, last applied}; a "from" tween starts at the given value and ends at the current one
    static void Pair(SV sv, Vector3 current, Vector3 given, ApplyTween apply)
    {
        sv.vector3s = sv.method == "from" ? new Vector3[] { given, current, given } : new Vector3[] { current, given, current };
        sv.apply = apply;
    }

    static Vector3 Get(Transform t, string what, bool local)
    {
        if (what == "position") return local ? t.localPosition : t.position;
        if (what == "scale") return t.localScale;
        return local ? t.localEulerAngles : t.eulerAngles;
    }

    static void Set(Transform t, string what, bool local, Vector3 v)
    {
        if (what == "position") { if (local) t.localPosition = v; else t.position = v; }
        else if (what == "scale") t.localScale = v;
        else if (local) t.localEulerAngles = v;
        else t.eulerAngles = v;
    }

    // the euler angles `to` as the nearest turn from `from`
    static Vector3 Toward(Vector3 from, Vector3 to)
    {
        return from + new Vector3(Mathf.DeltaAngle(from.x, to.x), Mathf.DeltaAngle(from.y, to.y), Mathf.DeltaAngle(from.z, to.z));
    }

    static Vector3 LookAngles(Transform t, Hashtable a)
    {
        object look = a["looktarget"];
        Vector3 point = look is Transform ? ((Transform)look).position : (Vector3)look;
        Vector3 cur = t.eulerAngles, goal = Quaternion.LookRotation(point - t.position).eulerAngles;
        if (a.Contains("axis"))
        {
            int axis = "xyz".IndexOf(((string)a["axis"]).ToLower());
            Vector3 only = cur;
            only[axis] = goal[axis];
            goal = only;
        }
        return Toward(cur, goal);
    }

    static Vector3 Ease3(SV sv)
    {
        Vector3 a = sv.vector3s[0], b = sv.vector3s[1];
        float p = sv.percentage;
        return new Vector3(sv.ease(a.x, b.x, p), sv.ease(a.y, b.y, p), sv.ease(a.z, b.z, p));
    }

    static Color EaseColor(SV sv, int i)
    {
        Color a = sv.colors[i, 0], b = sv.colors[i, 1];
        float p = sv.percentage;
        return new Color(sv.ease(a.r, b.r, p), sv.ease(a.g, b.g, p), sv.ease(a.b, b.b, p), sv.ease(a.a, b.a, p));
    }

    static string What(SV sv) { return sv.type == "move" ? "position" : sv.type == "scale" ? "scale" : "rotation"; }

    static void ApplyTo(SV sv) { Set(sv.targetTransform, What(sv), sv.isLocal, Ease3(sv)); }

    // turns by the change of the eased angles since the last step, about the object's axes (Self) or the world's
    static void ApplyRotateAdd(SV sv)
    {
        Vector3 e = Ease3(sv);
        Turn(sv, e - sv.vector3s[2]);
        sv.vector3s[2] = e;
    }

    static void Turn(SV sv, Vector3 eulers)
    {
        Transform t = sv.targetTransform;
        Quaternion d = Quaternion.Euler(eulers);
        t.rotation = sv.space == Space.Self ? t.rotation * d : d * t.rotation;
    }

    static void ApplyColor(SV sv)
    {
        Renderer[] rs = sv.target.GetComponentsInChildren<Renderer>();
        for (int i = 0; i < rs.Length && i < sv.colors.GetLength(0); i++)
            rs[i].material.color = sv.colors[i, 2] = EaseColor(sv, i);
    }

    // the value goes to the update callbacks as their argument
    static void ApplyValue(SV sv)
    {
        float p = sv.percentage;
        if (sv.floats != null) sv.m_callbackArgUpdate = sv.ease(sv.floats[0], sv.floats[1], p);
        else if (sv.vector3s != null) sv.m_callbackArgUpdate = Ease3(sv);
        else if (sv.vector2s != null)
        {
            Vector2 a = sv.vector2s[0], b = sv.vector2s[1];
            sv.m_callbackArgUpdate = new Vector2(sv.ease(a.x, b.x, p), sv.ease(a.y, b.y, p));
        }
        else if (sv.colors != null) sv.m_callbackArgUpdate = sv.colors[0, 2] = EaseColor(sv, 0);
        else
        {
            Rect a = sv.rects[0], b = sv.rects[1];
            sv.m_callbackArgUpdate = new Rect(sv.ease(a.x, b.x, p), sv.ease(a.y, b.y, p), sv.ease(a.width, b.width, p), sv.ease(a.height, b.height, p));
        }
    }

    // a random offset within "amount" that dies down to none at the end
    static void ApplyShake(SV sv)
    {
        Vector3 s = sv.vector3s[0], a = sv.vector3s[1];
        Vector3 offset = new Vector3(UnityEngine.Random.Range(-a.x, a.x), UnityEngine.Random.Range(-a.y, a.y), UnityEngine.Random.Range(-a.z, a.z));
        Set(sv.targetTransform, sv.method, sv.isLocal, s + offset * (1f - sv.percentage));
    }

    // a springing offset of "amount" that comes back to none at the end
    static void ApplyPunch(SV sv)
    {
        Vector3 a = sv.vector3s[1];
        float p = sv.percentage;
        Vector3 offset = new Vector3(Punch(a.x, p), Punch(a.y, p), Punch(a.z, p));
        Transform t = sv.targetTransform;
        if (sv.method == "scale")
        {
            t.localScale = sv.vector3s[0] + offset;
            return;
        }
        Vector3 d = offset - sv.vector3s[2];
        sv.vector3s[2] = offset;
        if (sv.method == "position") t.position += sv.space == Space.Self ? t.rotation * d : d;
        else Turn(sv, d);
    }

    static float Punch(float amplitude, float t)
    {
        if (t <= 0f || t >= 1f) return 0f;
        return amplitude * Mathf.Pow(2f, -10f * t) * Mathf.Sin(t * 2f * Mathf.PI / 0.3f);
    }
}
