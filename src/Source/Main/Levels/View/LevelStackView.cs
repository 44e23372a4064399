/*
 * Owns the view that holds stacked tile views: it creates TileView instances under an item holder,
 * destroys them all on Clear, and gives the local positions of nine fixed slot transforms found
 * during Awake. Awake must run before any other member is used, because it fills itemHolderChild
 * and slots.
 */
using System.Collections.Generic;
using UnityEngine;
using CalveNor.Shared.Loaders;
using CalveNor.Shared.Views;
using CalveNor.TalviDex.TapMatch.Utils;
using CalveNor.TalviDex.TapMatch.Levels.Model;

namespace CalveNor.TalviDex.TapMatch.Levels.View
{
    internal class LevelStackView : SingletonBaseView<LevelStackView>
    {
        internal Transform itemHolderChild { get; private set; }
        private List<Transform> slots;

        internal override void Awake()
        {
            base.Awake();
            itemHolderChild = LoadComponent<Transform>("ItemHolder");

            // Slot order matters: GetSlotPosition reads this list with a 1-based index, so
            // "Slots/Slot" is index 1 and "Slots/Slot (8)" is index 9.
            slots = new List<Transform>
            {
                LoadComponent<Transform>("Slots/Slot"),
                LoadComponent<Transform>("Slots/Slot (1)"),
                LoadComponent<Transform>("Slots/Slot (2)"),
                LoadComponent<Transform>("Slots/Slot (3)"),
                LoadComponent<Transform>("Slots/Slot (4)"),
                LoadComponent<Transform>("Slots/Slot (5)"),
                LoadComponent<Transform>("Slots/Slot (6)"),
                LoadComponent<Transform>("Slots/Slot (7)"),
                LoadComponent<Transform>("Slots/Slot (8)")
            };
        }

        internal TileView GetTileView(Tile tile)
        {
            Transform tileViewTransform;

            // Both branches leave the new tile view parented to the item holder at local zero; the
            // direct-load branch also resets scale to one after SetParent.
            if (Program.useAssetBundles)
            {
                tileViewTransform = PrefabLoader.AddChild("Levels/TileView", itemHolderChild)?.transform;
                tileViewTransform.localPosition = Vector3.zero;
            }
            else
            {
                tileViewTransform = (PrefabLoader.LoadComponent<Transform>("Levels/TileView"));
                tileViewTransform.SetParent(itemHolderChild);
                tileViewTransform.localPosition = Vector3.zero;
                tileViewTransform.localScale = Vector3.one;
            }

            return tileViewTransform.GetComponent<TileView>();
        }

        internal void Clear()
        {
            // Unity's Destroy defers the removal, so childCount stays the same during the loop and
            // every child is visited.
            for (int i = 0; i < itemHolderChild.childCount; i++)
            {
                Destroy(itemHolderChild.GetChild(i).gameObject);
            }
        }

        internal Vector3 GetSlotPosition(int index)
        {
            // index is 1-based: 1 maps to slots[0], and any value outside 1 to 9 throws.
            return slots[index - 1].localPosition;
        }
    }
}
