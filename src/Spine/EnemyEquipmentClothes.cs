/*
 * Dresses an enemy skeleton in one skin's clothing. Equipment loads the atlas
 * "AtlasClothesEnemy/<idSkin>" from Resources, then walks the attachments list in order. It pairs
 * the nth slot with the nth region path in row idSkin of namesprite. A "Null" entry empties that
 * slot, and any other path becomes a region attachment scaled like the skeleton data. It needs a
 * SkeletonRenderer on the same object.
 */
using System;
using System.Collections.Generic;
using Spine;
using Spine.Unity;
using Spine.Unity.Modules.AttachmentTools;
using UnityEngine;

namespace Spine
{
	public class EnemyEquipmentClothes : MonoBehaviour
	{
		private AtlasAsset atlasAsset;

		/// <summary>
		/// Order matters: entry n takes column n of the chosen namesprite row, and entries past the
		/// seventh are left unchanged.
		/// </summary>
		public EnemyEquipmentClothes.SlotRegionPair[] attachments;

		private int id;

		private Atlas atlas;

		/// <summary>
		/// Ten rows for idSkin 0 to 9, seven columns each, in the same order as attachments.
		/// Repeated hand and leg paths dress the paired slots with the same region.
		/// </summary>
		private string[][] namesprite = new string[][]
		{
			new string[]
			{
				"ClothesEnemy/1Oldman/oldman_head",
				"Null",
				"Null",
				"Null",
				"ClothesEnemy/1Oldman/oldman_trim",
				"Null",
				"Null"
			},
			new string[]
			{
				"ClothesEnemy/2Thod/Thod_head",
				"Null",
				"ClothesEnemy/2Thod/Thod_hand",
				"ClothesEnemy/2Thod/Thod_hand",
				"ClothesEnemy/2Thod/trim",
				"Null",
				"Null"
			},
			new string[]
			{
				"ClothesEnemy/3Tau/Tau_head",
				"Null",
				"ClothesEnemy/3Tau/Tau_hand",
				"ClothesEnemy/3Tau/Tau_hand",
				"Null",
				"Null",
				"Null"
			},
			new string[]
			{
				"ClothesEnemy/4Jet/Jet_head",
				"ClothesEnemy/4Jet/Jet_neck",
				"ClothesEnemy/4Jet/Jet_hand",
				"ClothesEnemy/4Jet/Jet_hand",
				"Null",
				"Null",
				"Null"
			},
			new string[]
			{
				"ClothesEnemy/5CK/CK_head",
				"Null",
				"ClothesEnemy/5CK/CK_hand",
				"ClothesEnemy/5CK/CK_hand",
				"Null",
				"ClothesEnemy/5CK/CK_leg",
				"ClothesEnemy/5CK/CK_leg"
			},
			new string[]
			{
				"ClothesEnemy/6Dinh/Dinh_head",
				"Null",
				"ClothesEnemy/6Dinh/Dinh_hand",
				"ClothesEnemy/6Dinh/Dinh_hand",
				"Null",
				"ClothesEnemy/6Dinh/Dinh_leg",
				"ClothesEnemy/6Dinh/Dinh_leg"
			},
			new string[]
			{
				"ClothesEnemy/7CKs/CKs_head",
				"Null",
				"ClothesEnemy/7CKs/CKs_hand",
				"ClothesEnemy/7CKs/CKs_hand",
				"Null",
				"ClothesEnemy/7CKs/CKs_leg",
				"ClothesEnemy/7CKs/CKs_leg"
			},
			new string[]
			{
				"ClothesEnemy/8Hok/head",
				"Null",
				"ClothesEnemy/8Hok/Hok_hand",
				"ClothesEnemy/8Hok/Hok_hand",
				"Null",
				"ClothesEnemy/8Hok/Hok_leg",
				"ClothesEnemy/8Hok/Hok_leg"
			},
			new string[]
			{
				"ClothesEnemy/9Yak/Yak_head",
				"ClothesEnemy/9Yak/Yak_neck",
				"ClothesEnemy/9Yak/Yak_hand",
				"ClothesEnemy/9Yak/Yak_hand",
				"Null",
				"ClothesEnemy/9Yak/Yak_leg",
				"ClothesEnemy/9Yak/Yak_leg"
			},
			new string[]
			{
				"ClothesEnemy/10Bunny/Bunny_head",
				"ClothesEnemy/10Bunny/Bunny_neck",
				"ClothesEnemy/10Bunny/Bunny_hand",
				"ClothesEnemy/10Bunny/Bunny_hand",
				"Null",
				"ClothesEnemy/10Bunny/Bunny_leg",
				"ClothesEnemy/10Bunny/Bunny_leg"
			}
		};

		/// <summary>
		/// idSkin must be 0 to 9, both to index namesprite and to name an existing atlas resource.
		/// </summary>
		public void Equipment(int idSkin)
		{
			this.atlasAsset = (UnityEngine.Resources.Load("AtlasClothesEnemy/" + idSkin) as AtlasAsset);
			SkeletonRenderer component = base.GetComponent<SkeletonRenderer>();
			// Using the skeleton data's scale keeps the new attachments the same size as those
			// they replace.
			float scale = component.skeletonDataAsset.scale;
			this.atlas = this.atlasAsset.GetAtlas();
			// Reset on every call so a repeated Equipment call starts again at column 0.
			this.id = 0;
			foreach (EnemyEquipmentClothes.SlotRegionPair slotRegionPair in this.attachments)
			{
				Slot slot = component.skeleton.FindSlot(slotRegionPair.slot1);
				if (this.id < 7)
				{
					// The literal text "Null" marks a slot to empty. For example, skin 0 column 1
					// clears the second slot, while column 4 attaches oldman_trim.
					if (this.namesprite[idSkin][this.id] == "Null")
					{
						slot.Attachment = null;
					}
					else
					{
						AtlasRegion atlasRegion = this.atlas.FindRegion(this.namesprite[idSkin][this.id]);
						// The attachment is named after its region path.
						slot.Attachment = atlasRegion.ToRegionAttachment(this.namesprite[idSkin][this.id], scale);
					}
					this.id++;
				}
			}
		}

		[Serializable]
		public class SlotRegionPair
		{
			/// <summary>
			/// Lets the inspector offer the skeleton's slot names for this field.
			/// </summary>
			[SpineSlot("", "", false, true)]
			public string slot1;
		}
	}
}
