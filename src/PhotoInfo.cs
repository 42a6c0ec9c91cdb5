/*
 * Holds the state of one photo: its two images, the owner and role ids, and how many of its cells
 * the local player holds, as reported by PhotoCell.
 */
using UnityEngine;

public class PhotoInfo
{
    public CellImage OtherPhotoImage;
    public CellImage SelfPhotoImage;
    public int PhotoIndex = -1;
    public long OwnerId = -1L;
    public long RoleId = -1L;

    public int SelfOccupiedCount { get; private set; }
    public bool IsOccupied()
    {
       return false;
    }
    public void ChangeSelfOccupiedCount(int count)
    {
        // Watch mode leaves the count untouched. The count is floored at 0. The iris-out event is
        // queued only when the count reaches 64 from below, so going from 63 to 64 fires once and
        // 64 to 65 does not. Any count below 64 clears OwnerId.
        if (Battle.Ins.BattleMode == Battle.Mode.WatchBattle)
            return;
        int previousCount = SelfOccupiedCount;
        SelfOccupiedCount += count;
        if (SelfOccupiedCount <0)
            SelfOccupiedCount = 0;
        if (SelfOccupiedCount >= 64)
        {
            if (previousCount < 64)
                Battle.Ins.AddEvent(RaiseIrisOutPhoto);
        }
        else
        {
            OwnerId = -1L;
        }
    }
    public void ChangePhoto(Texture photoTexture, long roleId)
    {
        // Textures go to both images only for the matching role id; otherwise an error is logged
        // and nothing changes.
        if (roleId != RoleId)
        {
            Debug.LogError("roleId != RoleId");
            return;
        }

        OtherPhotoImage.CellTexture = photoTexture;
        SelfPhotoImage.CellTexture = photoTexture;
    }

    public void Reset()
    {
        OwnerId = -1L;
        RoleId = -1L;
        SelfOccupiedCount = 0;
        OtherPhotoImage.Clear();
        SelfPhotoImage.Clear();
    }


    public void OwnerPlayerDie()
    {
        // Zeroes the count without touching OwnerId or the images.
        SelfOccupiedCount = 0;
    }

    private void RaiseIrisOutPhoto()
    {
        if (BattleEvent.onIrisOutPhoto != null)
            BattleEvent.onIrisOutPhoto(this);
    }
}
