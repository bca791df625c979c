//------------------------------------------------------------------------------
//1.自定义动画事件脚本
//   用于给动画添加事件时带入参数(stringParameter)，因为Unity自带的动画事件系统
//  只能传入4种类型参数（float、int、String、ob），自定义项目中大多数事件只需要传
//  入一个string类型参数，即可。
//------------------------------------------------------------------------------
using UnityEngine;
using System;


namespace Bone2D
{
	/// <summary>
	/// Holds one animation event after parsing: eventName, stringParam and sound come from the
	/// '$'-separated AnimationEvent.stringParameter, and the int and float parameters are copied as
	/// they are.
	/// </summary>
	[Serializable]
	public class EventData
	{
		public string eventName;
		public string stringParam;
        public int intParam;
        public float floatParam;
        public string sound;
    }

    [DisallowMultipleComponent]
    public class AnimEvent : MonoBehaviour
    {
        public event Action<EventData> onDragonBoneEvent;

        /// <summary>
        /// Called by an animation event with this method name, and runs only when a handler is
        /// subscribed. For example, "attack$heavy$hit" gives eventName "attack", stringParam
        /// "heavy" and sound "hit". "attack$$hit" leaves stringParam null because empty segments
        /// are skipped, and any segments after the third are ignored.
        /// </summary>
        public void OnAnimEvent(AnimationEvent evt)
        {
            if (onDragonBoneEvent != null)
            {
                EventData data = new EventData();
                // With a null or empty stringParameter, eventName stays null, but intParam and
                // floatParam are still filled in.
                if (!string.IsNullOrEmpty(evt.stringParameter) && evt.stringParameter.Length > 0)
                {                    
                    string[] sMsg = evt.stringParameter.Split('$');
                    data.eventName = sMsg[0];
                    if (sMsg.Length > 1 && !string.IsNullOrEmpty(sMsg[1]))
                        data.stringParam = sMsg[1];
                    if (sMsg.Length > 2 && !string.IsNullOrEmpty(sMsg[2]))
                        data.sound = sMsg[2];
                }
                data.intParam = evt.intParameter;
                data.floatParam = evt.floatParameter;
                onDragonBoneEvent(data);
            }
        }

    }
}
