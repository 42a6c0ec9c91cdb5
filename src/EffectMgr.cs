/*
 * Plays UI effects: creates the effect bundle's object under a parent, marks it with EffectInfo
 * (screens find and remove their effects by it) and hands it to whoever waits on the returned
 * handle.
 */
using System;
using UnityEngine;

public class EffectMgr
{
    private static EffectMgr _ins;

    public static EffectMgr Ins
    {
        get
        {
            if (_ins == null)
                _ins = new EffectMgr();
            return _ins;
        }
    }

    public EffectHandle PlayEffect(string abPath, Transform parent)
    {
        return PlayEffectAtPos(abPath, parent, Vector2.zero);
    }

    public EffectHandle PlayEffectAtPos(string abPath, Transform parent, Vector2 pos)
    {
        EffectHandle handle = new EffectHandle();
        ResMgr.Ins.CreateFromAB(abPath, parent, go =>
        {
            go.transform.localPosition = pos;
            go.transform.localScale = Vector3.one;
            View.AddComponentIfNotExist<EffectInfo>(go);
            RenderQueueFixerInUIForParticle fixer = go.GetComponent<RenderQueueFixerInUIForParticle>();
            if (fixer != null)
                fixer.StartSetting();
            handle.SetEffect(go);
        });
        return handle;
    }

    /// <summary>
    /// Return value of PlayEffect: calls back with the effect object once it is created.
    /// </summary>
    public class EffectHandle
    {
        private GameObject _effect;
        private Action<GameObject> _onLoaded;

        /// <summary>
        /// abPath names the effect waited for, the one given to PlayEffect.
        /// </summary>
        public void OnComplete(string abPath, Action<GameObject> onLoaded)
        {
            if (_effect != null)
                onLoaded(_effect);
            else
                _onLoaded = onLoaded;
        }

        public void SetEffect(GameObject effect)
        {
            _effect = effect;
            if (_onLoaded != null)
                _onLoaded(effect);
            _onLoaded = null;
        }
    }
}
