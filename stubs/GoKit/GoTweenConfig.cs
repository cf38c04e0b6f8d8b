// Stand-in for GoKit's GoTweenConfig: a fluent list of the properties a tween moves (to absolute end values, as
// the game calls them), its ease and its callbacks.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

/// <summary>
/// Each property method adds a function that, when the tween starts, reads the target's current
/// value and returns a setter interpolating towards the end value, so a start of 0, an end of 10
/// and a fraction of 0.25 give 2.5. Here position, localPosition and scale take no isRelative flag,
/// unlike GoKit's, which has an optional one.
/// </summary>
public class GoTweenConfig
{
    /// <summary>Each entry reads the start value from the target and returns the setter for an eased fraction 0..1.</summary>
    internal readonly List<Func<object, Action<float>>> Properties = new List<Func<object, Action<float>>>();
    internal GoEaseType EaseType = GoEaseType.Linear;
    internal Action<AbstractGoTween> OnComplete;
    internal Action<AbstractGoTween> OnUpdate;

    public GoTweenConfig position(Vector3 endValue)
    {
        return AddTransformProperty(t => t.position, (t, v) => t.position = v, endValue);
    }

    public GoTweenConfig localPosition(Vector3 endValue)
    {
        return AddTransformProperty(t => t.localPosition, (t, v) => t.localPosition = v, endValue);
    }

    public GoTweenConfig scale(Vector3 endValue)
    {
        return AddTransformProperty(t => t.localScale, (t, v) => t.localScale = v, endValue);
    }

    public GoTweenConfig rotation(Quaternion endValue)
    {
        Properties.Add(target =>
        {
            Transform transform = (Transform)target;
            Quaternion start = transform.rotation;
            return fraction => transform.rotation = Quaternion.Slerp(start, endValue, fraction);
        });
        return this;
    }

    public GoTweenConfig localRotation(Quaternion endValue)
    {
        Properties.Add(target =>
        {
            Transform transform = (Transform)target;
            Quaternion start = transform.localRotation;
            return fraction => transform.localRotation = Quaternion.Slerp(start, endValue, fraction);
        });
        return this;
    }

    /// <summary>Tweens a float field or property of the target, found by name (public or not).</summary>
    public GoTweenConfig floatProp(string propertyName, float endValue, bool isRelative)
    {
        Properties.Add(target =>
        {
            const BindingFlags flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly;
            for (Type type = target.GetType(); type != null; type = type.BaseType)
            {
                FieldInfo field = type.GetField(propertyName, flags);
                PropertyInfo property = type.GetProperty(propertyName, flags);
                if (field == null && property == null)
                {
                    continue;
                }
                float start = field != null ? (float)field.GetValue(target) : (float)property.GetValue(target);
                float end = isRelative ? start + endValue : endValue;
                return fraction =>
                {
                    float value = start + (end - start) * fraction;
                    if (field != null)
                    {
                        field.SetValue(target, value);
                    }
                    else
                    {
                        property.SetValue(target, value);
                    }
                };
            }
            throw new MissingMemberException(target.GetType().Name, propertyName);
        });
        return this;
    }

    public GoTweenConfig setEaseType(GoEaseType easeType)
    {
        EaseType = easeType;
        return this;
    }

    public GoTweenConfig onComplete(Action<AbstractGoTween> onComplete)
    {
        OnComplete = onComplete;
        return this;
    }

    public GoTweenConfig onUpdate(Action<AbstractGoTween> onUpdate)
    {
        OnUpdate = onUpdate;
        return this;
    }

    private GoTweenConfig AddTransformProperty(Func<Transform, Vector3> get, Action<Transform, Vector3> set, Vector3 endValue)
    {
        Properties.Add(target =>
        {
            Transform transform = (Transform)target;
            Vector3 start = get(transform);
            return fraction => set(transform, start + (endValue - start) * fraction);
        });
        return this;
    }
}
