/*
 * Records the attached Animator's current state once into the recorder, then drives playback by
 * writing a time into playbackTime every frame. Start, Init and SetAnimatorState each make sure
 * the recording exists, then choose the start time, the direction, the speed and the loop mode, or
 * fix a time. Update advances the time forward or backward and, at either end, stops, wraps or
 * reverses according to the loop type.
 */
using System;
using UnityEngine;

namespace Blueprint.extension.Action
{
	public class AnimatorManager : MonoBehaviour
	{
		//是否初始化
		private bool init = false;
		//当前动画播放状态
		private bool finish = false;
		//当前动画内容
		private Animator animator;
		//动画时长
		private float m_CurTime = 0;

		//动画的真实最大时长；
		private float real_RecordStopTime;

		//其他参数；
		private float frameRate = 60f;
		/// <summary>
		/// Seconds of recorded time advanced per second of real time; loop type 2 flips its sign at
		/// each end.
		/// </summary>
		private float animatorSpeed = 1f;
		private bool isSequence;
		/// <summary>
		/// 0 stops at the far end, 1 jumps back to the starting end, and 2 ping-pongs between the
		/// two ends.
		/// </summary>
		private int loopType;

		public AnimatorManager()
		{
		}


		/// <summary>
		/// Sets up playback like StartAnimatorMotion but marks it finished, so the starting pose is
		/// shown without advancing.
		/// </summary>
		public void InitAnimatorMotion(int tmpLoopType, float tmpSpeed, bool tmpIsSenquence)
		{
			StartAnimatorMotion(tmpLoopType, tmpSpeed, tmpIsSenquence);
			if (!isSequence)
			{
				m_CurTime = real_RecordStopTime;
			}
			else
			{
				m_CurTime = animator.recorderStartTime;
			}
			finish = true;
		}

		/// <summary>
		/// Freezes time where it is; Update still applies that pose every frame.
		/// </summary>
		public void StopAnimatorMotion(int tmpLoopType, float tmpSpeed, bool tmpIsSenquence)
		{
			finish = true;
		}

		/// <summary>
		/// Maps 0 to the start and 1 to the usable end. For example, with a start of 0 and an end
		/// of 2.0, a value of 0.5 gives 1.0. Nothing here clamps values outside 0 to 1.
		/// </summary>
		public void SetAnimatorState(float tmpStateValue)
		{
			InitAnimator();
			m_CurTime = animator.recorderStartTime + (real_RecordStopTime - animator.recorderStartTime) * tmpStateValue;
			finish = true;
		}

		public void StartAnimatorMotion(int tmpLoopType, float tmpSpeed, bool tmpIsSenquence)
		{
			InitAnimator();
			isSequence = tmpIsSenquence;
			loopType = tmpLoopType;
			animatorSpeed = tmpSpeed;
			if (isSequence)
			{
				m_CurTime = animator.recorderStartTime;
			}
			else
			{
				m_CurTime = real_RecordStopTime;
			}
		}

		/// <summary>
		/// 按当前的循环方式和速度，朝指定方向开始播放（状态恢复时调用）
		/// </summary>
		public void StartAnimatorMotion(bool tmpIsSenquence)
		{
			StartAnimatorMotion(loopType, animatorSpeed, tmpIsSenquence);
		}

		/// <summary>
		/// 直接到达该方向播放结束时的姿态并停止
		/// </summary>
		public void FinishAnimationMotion(bool tmpIsSenquence)
		{
			isSequence = tmpIsSenquence;
			m_CurTime = isSequence ? real_RecordStopTime : animator.recorderStartTime;
			finish = true;
		}

		//初始化录制动画
		private void InitAnimator()
		{
			//获取Animator组件
			animator = GetComponent<Animator>();
			// Clearing finish here lets StartAnimatorMotion resume motion; the other callers set
			// it back to true afterwards.
			finish = false;
			// Recording happens only once per component; later calls just refetch the Animator.
			if (!init)
			{
				frameRate = animator.runtimeAnimatorController.animationClips[0].frameRate;
				
				// Frame count is the clip length times the frame rate plus 2, truncated; for
				// example, 1.0 second at 30 fps gives 32.
				int totalRecorderTime = (int) (animator.GetCurrentAnimatorStateInfo(0).length * frameRate+2); //动画时长；
				//动画重置
				animator.Rebind();
				// Playback is stopped so that the Update calls below evaluate and record live
				// motion.
				animator.StopPlayback();
				//默认动画时长为0
				animator.recorderStartTime = 0;
				//设置动画录制时长
				animator.StartRecording(totalRecorderTime);
				// Steps one frame at a time; 32 frames gives 31 steps of 1/30 second.
				for (int i = 0; i < totalRecorderTime - 1; i++)
				{
					//编辑器模式下，进行动画录制后面参数表示的是动画速度，一帧时长是1/frameRate
					animator.Update(1f / frameRate);
				}
				animator.StopRecording();
				// Playback mode makes later Update calls show the pose at playbackTime instead of
				// simulating.
				animator.StartPlayback();

				//处理2-3帧的计算误差；
				real_RecordStopTime = animator.recorderStopTime - 0.04f;

				// Update does nothing until this flag is set, so no time is written before a
				// recording exists.
				init = true;
			}
		}


		private void Update()
		{
			//确保已经初始化完
			if (init)
			{
				//设置动画播放时长
				animator.playbackTime = m_CurTime;
				// A zero step applies the pose at the new playbackTime without moving time, even
				// after playback has finished.
				animator.Update(0);

				//动画播放状态的判断；
				if (animator.enabled && !finish)
				{
					// Forward playback adds time and reverse playback subtracts it; a negative
					// speed from ping-pong inverts either.
					if (isSequence)
					{
						m_CurTime += Time.deltaTime * animatorSpeed;
					}
					else
					{
						m_CurTime -= Time.deltaTime * animatorSpeed;
					}

					// Going past the end clamps to it. For forward playback with speed 1 and loop
					// type 2, speed becomes -1 and time then runs back toward the start.
					if (m_CurTime > real_RecordStopTime)
					{
						if (isSequence)
						{
							m_CurTime = real_RecordStopTime;
							if (loopType == 0)
							{
								finish = true;
							}
							else if (loopType == 1)
							{
								m_CurTime = animator.recorderStartTime;
							}
							else if (loopType == 2)
							{
								animatorSpeed = -animatorSpeed;
							}
						}
						else
						{
							m_CurTime = real_RecordStopTime;
							if (loopType == 2)
							{
								animatorSpeed = -animatorSpeed;
							}
						}
					}
					// Going below the start clamps to it. For reverse playback, loop type 1 jumps
					// to the end, and loop type 2 flips the speed so time moves forward again.
					if (m_CurTime < animator.recorderStartTime)
					{
						if (isSequence)
						{
							m_CurTime = animator.recorderStartTime;
							if (loopType == 2)
							{
								animatorSpeed = -animatorSpeed;
							}
						}
						else
						{
							m_CurTime = animator.recorderStartTime;
							if (loopType == 0)
							{
								finish = true;
							}
							else if (loopType == 1)
							{
								m_CurTime = real_RecordStopTime;
							}
							else if (loopType == 2)
							{
								animatorSpeed = -animatorSpeed;
							}
						}
					}
				}
			}
		}
	}
}
