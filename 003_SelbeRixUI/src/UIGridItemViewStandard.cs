/*
 * Shows a grid item's caption and icon in child "Caption" and "Icon" objects, tints its own
 * background when selected, and copies the data's interactable flag. Awake must run first to cache
 * these components, and any missing child is simply skipped. OnCommitData refreshes everything
 * when an item is bound, while OnDataPropertyChanged updates only the key that changed.
 */
using UnityEngine;
using UnityEngine.UI;

namespace SelbeRix.UI{
	public class UIGridItemViewStandard:UIGridView.UIGridItemViewBase{

		private Image bgImage;
		private Image iconImage;
		private Text captionText;

		protected override void Awake(){
			base.Awake();
			bgImage = GetComponent<Image>();
			
			Transform icon = transform.Find("Icon");
			if(icon!=null)iconImage = icon.GetComponent<Image>();

			Transform caption = transform.Find("Caption");
			if(caption!=null)captionText = caption.GetComponent<Text>();
		}


		/// <summary>
		/// Uses the shared default from UISettings unless bound data supplies its own icon.
		/// </summary>
		private Sprite GetIconSprite(){
			Sprite sprite = UISettings.Instance.itemIconStandard;
			if(data!=null && data.icon!=null)sprite = data.icon;
			return sprite;
		}

		void OnItemSelect(){
			if(bgImage!=null){
				// Color takes 0–1 floats, so each 0–255 channel is divided by 255.
				bgImage.color = new Color(244f/255f,231f/255f,180f/255f);
			}
		}
		
		void OnItemDeselect(){
			if(bgImage!=null){
				bgImage.color = Color.white;
			}
		}

		protected override void OnDataPropertyChanged (string key, object newValue, object oldValue){
			base.OnDataPropertyChanged (key, newValue, oldValue);
			if(key=="caption"){
				if(captionText!=null)captionText.text = data.caption;
			}else if(key=="icon"){
				if(iconImage!=null)iconImage.sprite = GetIconSprite();
			}
		}

		protected override void OnCommitData(UIGridView.GridItem item){
			base.OnCommitData (item);
			if(data!=null){
				if(captionText!=null)captionText.text = data.caption;
				if(iconImage!=null)iconImage.sprite = GetIconSprite();
				interactable = data.interactable;
			}
		}
		
	}

}
