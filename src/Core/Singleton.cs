using UnityEngine;

/// <summary>
/// A plain object made on first use.
/// </summary>
public class Singleton<T> where T : new()
{
    private static T _Instance;

    public static T Instance
    {
        get
        {
            if (null == _Instance)
                _Instance = new T();
            return _Instance;
        }
    }
}

/// <summary>
/// A scene component: the one in the scene, or a new object named after T carrying it.
/// </summary>
public class MonoSingleton<T> : MonoBehaviour where T : MonoBehaviour
{
    private static T _Instance;

    public static T Instance
    {
        get
        {
            if (null == _Instance)
                _Instance = FindObjectOfType<T>();
            if (null == _Instance)
                _Instance = new GameObject(typeof(T).Name).AddComponent<T>();
            return _Instance;
        }
    }
}

/// <summary>
/// What the start calls on every controller: all Initialize first, then all OnGameStart.
/// </summary>
public interface IGameCtrl
{
    void Initialize();
    void OnGameStart();
}

/// <summary>
/// A game controller, created and started by GameEntry.
/// </summary>
public abstract class BaseCtrl<T> : Singleton<T>, IGameCtrl where T : BaseCtrl<T>, new()
{
    protected abstract void Initialize();
    protected abstract void OnGameStart();

    void IGameCtrl.Initialize() => Initialize();
    void IGameCtrl.OnGameStart() => OnGameStart();
}
