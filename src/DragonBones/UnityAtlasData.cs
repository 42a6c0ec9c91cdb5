/*
 * Holds the Unity material for one skeletal-animation texture atlas and hands out Unity texture
 * data records from the DragonBones object pool. OnClear only drops the material reference. The
 * pooled reset in _onClear also destroys the material when _disposeTexture is set, then clears
 * both fields so a reused instance starts empty.
 */
using UnityEngine;

namespace DragonBones
{
    /// <summary>
    /// The Unity texture atlas data.
    /// </summary>
    public class UnityTextureAtlasData : TextureAtlasData
    {
        /// <summary>
        /// - Whether sole, if sole Dispose Texture Atlas Data Will dispose texture.
        /// </summary>
        internal bool _disposeTexture;
        /// <summary>
        /// unity类型 贴图材质
        /// </summary>
        public Material texture;

        public UnityTextureAtlasData()
        {
        }

        /// <summary>
        /// 回收对象
        /// </summary>
        public void OnClear()
        {
            if (texture)
            {
                texture = null;
            }
        }

        protected override void _onClear()
        {
            base._onClear();

            // The material is destroyed only when this atlas owns it; a shared material is merely
            // unreferenced.
            if (this._disposeTexture && this.texture != null)
            {
                GameObject.Destroy(this.texture);
            }

            this._disposeTexture = false;
            this.texture = null;
        }

        /// <inheritDoc/>
        public override TextureData GenerateTextureData()
        {
            // Borrowed from the pool rather than constructed, so released records are reused.
            return BaseObject.BorrowObject<UnityTextureData>();
        }
    }

    /// <summary>
    /// - The Unity texture data.
    /// </summary>
    public class UnityTextureData : TextureData
    {
        public UnityTextureData() : base()
        {

        }
    }

}
