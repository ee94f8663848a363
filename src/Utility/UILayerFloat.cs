/*
 * Lifts a UI node above others by giving it a Canvas with override sorting at order 201, and drops
 * it by destroying a Canvas.
 */
using UnityEngine;

namespace Utility
{
    /// <summary>
    /// UI 提层管理
    /// </summary>
    public class UILayerFloat : MonoBehaviour
    {
        /// <summary>
        /// 项目
        /// </summary>
        public Transform _RenderNode;

        /// <summary>
        /// 提层深度
        /// </summary>
        public const int _FloatOrder = 201;

        /// <summary>
        /// Editor-time default: the node is this object's own transform when none is assigned.
        /// </summary>
        private void OnValidate()
        {
            if (null == _RenderNode)
            {
                _RenderNode = this.transform;
            }
        }

        /// <summary>
        /// 浮空管理
        /// </summary>
        public void FloatToTop(bool floatTop)
        {
            if (null == _RenderNode)
                return;
            if (floatTop)
            {
                //#Invoke Active
                this.gameObject.SetActive(true);
                // When a parent is inactive no Canvas is added, and the node is left active for
                // its parent's own handling.
                if (gameObject.activeInHierarchy == false)
                {
                    //#父节点未启用，交给父节点处理
                    return;
                }

                //Get Or Add Component
                var canvas = _RenderNode.gameObject.GetComponent<Canvas>();
                if (null == canvas)
                    canvas = _RenderNode.gameObject.AddComponent<Canvas>();

                //Set
                canvas.overrideSorting = true;
                canvas.sortingOrder = _FloatOrder;
            }
            else
            {
                // GetComponentInChildren checks the node itself and then its active children, so
                // it may remove a Canvas the node did not get from this method.
                var canvas = _RenderNode.gameObject.GetComponentInChildren<Canvas>();
                if (null != canvas)
                    GameObject.Destroy(canvas);
            }

        }
    }
}
