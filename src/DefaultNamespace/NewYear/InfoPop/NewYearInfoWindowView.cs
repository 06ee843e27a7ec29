/*
 * Popup view for the New Year info pages; it moves itself to the top of its siblings when shown.
 * Pages are parallel header, image and description objects selected by a 1-based number.
 */
using System;
using Survival.Views.UIView;
using UnityEngine;

namespace DefaultNamespace.NewYear.InfoPop
{
    public class NewYearInfoWindowView : UIPopupWindow1Button
    {
        [SerializeField] private GameObject[] _headers;
        [SerializeField] private GameObject[] _images;
        [SerializeField] private GameObject[] _decriptions;

        public override void Show(Action listen)
        {
            base.Show(listen);
            ToControl();
        }

        protected override void ToControl()
        {
            // As the last sibling, the popup is drawn above the other UI at the same level.
            transform.SetAsLastSibling();
        }

        /// <summary>
        /// Pages are 1-based: index 2 turns on element 1 of each array and turns off the rest. The
        /// image and description arrays need at least as many entries as the headers.
        /// </summary>
        public void SetInfo(int index)
        {
            for (int i = 0; i < _headers.Length; i++)
            {
                _headers[i].SetActive(i+1 == index);
                _images[i].SetActive(i+1 == index);
                _decriptions[i].SetActive(i+1 == index);
            }
        }
    }
}
