// Stand-in for the DragonBones runtime: the texture atlas and texture records that UnityAtlasData.cs specialises.
namespace DragonBones
{
    public abstract class TextureAtlasData : BaseObject
    {
        protected override void _onClear() { }
        public abstract TextureData GenerateTextureData();
    }

    public abstract class TextureData : BaseObject
    {
        protected override void _onClear() { }
    }
}
