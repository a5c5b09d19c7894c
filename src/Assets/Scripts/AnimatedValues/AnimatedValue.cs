/*
 * Interpolates between two values of type T over a fixed duration that starts when the object is
 * constructed. Val is read once per frame. Progress is the elapsed fraction of the duration on
 * Time.time, and Val picks a Unity Lerp by the runtime type of T.
 */
using UnityEngine;

public class AnimatedValue<T>
{
    T start, end;
    float begin, finish;

    public AnimatedValue(float duration, T start, T end)
    {
        this.start = start;
        this.end = end;

        begin = Time.time;
        finish = Time.time + duration;
    }

    public T Val
    {
        get
        {
            // Each branch casts through object to reach the concrete type. These Unity Lerp
            // functions clamp Progress to 0..1, so after finish Val stays at end.
            if (typeof(T) == typeof(float))
                return (T)(object)Mathf.Lerp((float)(object)start, (float)(object)end, Progress);
            else if (typeof(T) == typeof(Vector3))
                return (T)(object)Vector3.Lerp((Vector3)(object)start, (Vector3)(object)end, Progress);
            else if (typeof(T) == typeof(Vector2))
                return (T)(object)Vector2.Lerp((Vector2)(object)start, (Vector2)(object)end, Progress);
            else if (typeof(T) == typeof(Color))
                return (T)(object)Color.Lerp((Color)(object)start, (Color)(object)end, Progress);
            else if (typeof(T) == typeof(Quaternion))
                return (T)(object)Quaternion.Lerp((Quaternion)(object)start, (Quaternion)(object)end, Progress);

            // Any other T yields default(T).
            return default(T);
        }
    }

    public float Progress
    {
        // Example: with duration 0.1 started at 2.0, Progress is 0.5 at Time.time 2.05 and passes
        // 1 after 2.1, because it is not clamped here.
        get => (Time.time - begin) / (finish - begin);
    }

    public bool IsDone
    {
        // The comparison is strict, so on a frame where Time.time equals finish, IsDone is still
        // false.
        get => Time.time > finish;
    }
}
