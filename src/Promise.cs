/*
 * Declares a deferred-result contract: Promise<T> registers completion, failure, progress and
 * final callbacks, each registration returning the promise for chaining. IPromiseTimer produces
 * object promises from a delay or a TimeData predicate, alongside an Update(deltaTime) method.
 */
using System;
using UnityEngine;
public enum DeferredState
{
    PENDING,
    RESOLVED,
    REJECTED,
    ABORTED
}

public interface Promise<T>
{
    Promise<T> Completes(Action<T> callback);

    Promise<T> Completes(Action callback);

    Promise<T> Fails(Action<Exception> callback);

    Promise<T> Fails(Action callback);

    Promise<T> Progresses(Action<float> callback);

    void ThenFinally(Action callback);

    void Destory();

}

/// <summary>
/// 带时间管理的功能
/// </summary>
public struct TimeData
{
    public float elapsedTime;
    public float deltaTime;
}
public interface IPromiseTimer
{
    Promise<object> WaitFor(float seconds);
    Promise<object> WaitUntil(Func<TimeData, bool> predicate);
    Promise<object> WaitWhile(Func<TimeData, bool> predicate);
    void Update(float deltaTime);
}
