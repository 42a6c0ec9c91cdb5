/*
 * Plays the box-opening reveal. onShow loads the box animation for the given config id and plays
 * its open clip and effect. One second after the asset loads, it lays out one chip per fragment in
 * BoxMgr.CurOpenBoxDrop. Background clicks are ignored until AddCloseEvent runs 1.5 s after
 * showing; closing then hides this panel and shows OpenBoxPanel again. onHide destroys the box,
 * effect and chips, so each show starts empty.
 */
using cfg;
using DragonBones;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using gs;
using gs.box.msg;
using DG.Tweening;

public class OneBoxPanel : View {

    private GameObject boxGo;
    private GameObject _openEffect;

    private GameObject m_icon;

    private GBoxChip m_boxChip;
    private GameObject m_chipParent;

    private GameObject m_bg;

    private List<GBoxChip> _chipGameObjects = new List<GBoxChip>();

    protected override void onInit() {

    }

    protected override void onShow(object param = null, string childView = null) {
        if (param != null) {
            // param must be a boxed int config id; any other type throws on this cast.
            int boxId = (int)param;
            BoxCfg boxCfg = BoxCfg.Get(boxId);
            // The template chip stays hidden; only its clones are shown.
            m_boxChip.gameObject.SetActive(false);
            ResMgr.Ins.CreateFromAB("other/" + boxCfg.animation + ".ab", null, (go) => {
                go.transform.SetParent(m_icon.transform, false);
                go.transform.localScale = new Vector2(100, 100);
                go.transform.GetComponent<RenderQueueFixerInUIForParticle>().StartSetting();
                var armature = go.GetComponent<UnityArmatureComponent>();
                armature.animation.Play("open", 1);
                EffectMgr.Ins.PlayEffect("effect/xiaobaoxiang01.ab", go.transform)
                    .OnComplete("effect/xiaobaoxiang01.ab", (go1) => {
                        _openEffect = go1;
                    });
                boxGo = go;
                Invoke("ShowChip", 1.0f);
            });
            // Clears any handler left from a previous show so the reveal cannot be dismissed
            // before AddCloseEvent runs.
            ClickListener.Get(m_bg).onClick = null;
            Invoke("AddCloseEvent", 1.5f);
        }

    }

    void AddCloseEvent() {
        ClickListener.Get(m_bg).onClick = delegate(GameObject go) {
            Hide();
            ViewMgr.Ins.ShowView<OpenBoxPanel>(null, true);
        };
    }

    void ShowChip() {
        if (Singleton<BoxMgr>.Ins.CurOpenBoxDrop != null) {
            var dic = Singleton<BoxMgr>.Ins.CurOpenBoxDrop.dropFrag;
            int index = 0;
            foreach (var frag in dic) {
                var fragCfg = FragmentCfg.Get(frag.Key);
                GBoxChip chipGameObject = null;
                // Reuses a chip from the list at this index when one exists, otherwise clones the
                // template.
                if (index < _chipGameObjects.Count) {
                    chipGameObject = _chipGameObjects[index];
                }
                else {
                    chipGameObject = Object.Instantiate(m_boxChip);
                }
                chipGameObject.gameObject.transform.SetParent(m_chipParent.transform);
                // SetParent keeps the world position here, so the scale is reset to one
                // afterwards.
                chipGameObject.gameObject.transform.localScale=Vector3.one;
                chipGameObject.gameObject.SetActive(true);
                _chipGameObjects.Add(chipGameObject);
                SetSpriteAsync(chipGameObject.m_chipIcon, "icon/chip/" + fragCfg.icon);
                //根据碎片稀有度添加特效
                if (fragCfg.level == 3) {
                    EffectMgr.Ins.PlayEffect("effect/ui_suibian_03.ab",chipGameObject.transform);
                }
                else if (fragCfg.level == 4) {
                    EffectMgr.Ins.PlayEffect("effect/ui_suibian_04.ab",chipGameObject.transform);
                }
                SetLabelText(chipGameObject.txt_chipNum, frag.Value);

                index++;
            }
            m_chipParent.transform.DOShakeScale(0.3f);
        }
    }

    void ClearChipList() {
        foreach (var chip in _chipGameObjects) {
            GameObject.Destroy(chip.gameObject);
        }
        _chipGameObjects.Clear();
    }
    protected override void Awake() {
        base.Awake();
        // GameObjectData entries are read by position, so their order must match the prefab.
        GameObjectData data = gameObject.GetComponent<GameObjectData>();
        m_icon = data.GameObjects[0].gameObject;
        m_boxChip = AddComponentIfNotExist<GBoxChip>(data.GameObjects[1].gameObject);
        m_chipParent=data.GameObjects[2].gameObject;

        m_bg = data.GameObjects[3].gameObject;

        ViewMgr.Ins.addView(this);
    }


    protected override void onHide(string childView = null) {
        // Cancelling pending invokes stops ShowChip or AddCloseEvent from running after the panel
        // is hidden.
        base.CancelInvoke();
        Object.Destroy(boxGo);
        Object.Destroy(_openEffect);
        ClearChipList();
        CancelInvoke();
    }

    protected override void onDestroy() {

    }
}
