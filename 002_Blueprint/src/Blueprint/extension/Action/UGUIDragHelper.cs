/*
 * Drags a RectTransform with the pointer. OnPointerDown records the panel's local position and the
 * pointer position. Each OnDrag moves the panel by the pointer's offset since that press and
 * clamps it when IsLimited is true. Trans and ParentTrans must be assigned before the first press.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using Blueprint.framework.impl;

/// <summary>
/// 系统动作行为
/// </summary>
namespace Blueprint.extension.Action
{
	/// <summary>
	/// UGUI拖拽组件
	/// </summary>
	public class UGUIDragHelper : MonoBehaviour, IPointerDownHandler, IDragHandler
	{
		public RectTransform Trans;//要拖动的UGUI面板
		public RectTransform ParentTrans;//UI面板相对于的父节点
		/// <summary>
		/// Drag limiting is on unless the value is changed after construction.
		/// </summary>
		public BlueBool IsLimited = new BlueBool();//默认值为是限制拖动

		//UGUI面板初始位置
		private Vector2 _originalPanelPos = Vector2.zero;
		//鼠标左键在UGUI面板上最初的位置
		private Vector2 _originalPointerPos = Vector2.zero;
		//偏移位置
		Vector2 _offsetPos = Vector2.zero;

		public UGUIDragHelper()
		{
			IsLimited.Value = true;
		}

		/// <summary>
		/// Stores the starting points that every following OnDrag measures from, so a drag without
		/// a prior press uses zero vectors.
		/// </summary>
		public void OnPointerDown(PointerEventData eventData)
		{
			//设置UGUI面板初始位置为该面板的位置
			_originalPanelPos = Trans.localPosition;
			//设置UGUI面板最初的位置的方法
			_originalPointerPos = eventData.position;
		}


		/// <summary>
		/// The screen-pixel offset is added straight to localPosition. For example, a press at
		/// (100,100) followed by a drag to (130,90) moves the panel (30,-10) from where it started.
		/// </summary>
		void IDragHandler.OnDrag(PointerEventData eventData)
		{
			//计算当前鼠标在RectTransform中的位置，当前鼠标位置减去鼠标左键在面板上最初的位置（OnPointDown方法的原始位置）
			_offsetPos = eventData.position - _originalPointerPos;
			//真实地让拖动的UI面板在头节点位置上自动偏移
			Trans.localPosition = _originalPanelPos + _offsetPos;
			//限制区域
			if (IsLimited.Value)
			{
				// Each axis is clamped between the min-corner difference minus half the panel size
				// and the max-corner difference plus half. For example, a parent rect from
				// (-400,-300) to (400,300) and a centered 200x100 panel give an x range of -400 to
				// 400 and a y range of -300 to 300.
				Clamping();
			}
		}
		/// <summary>
		/// 限制区域
		/// </summary>
		private void Clamping()
		{
			//限制移动区域，没有这一段的话，图片会移出屏幕外
			Vector3 pos = Trans.localPosition;
			//UI面板的左上角点在父节点中的位置向量 = 父节点的左上角点 - 当前UI面板左上角点（求父节点相对于自身的左上角点）
			Vector3 minPosition = ParentTrans.rect.min - Trans.rect.min;
			//下同
			Vector3 maxPosition = ParentTrans.rect.max - Trans.rect.max;
			//获取当前UguiMobile组件宽的一半大小
			float width2 = Trans.rect.width / 2;
			//同上
			float height2 = Trans.rect.height / 2;
			//限制X坐标
			pos.x = Mathf.Clamp(Trans.localPosition.x, minPosition.x - width2, maxPosition.x + width2);
			//限制Y坐标
			pos.y = Mathf.Clamp(Trans.localPosition.y, minPosition.y - height2, maxPosition.y + height2);
			//让UI面板的坐标等于限制后的值
			Trans.localPosition = pos;
		}
	}
}
