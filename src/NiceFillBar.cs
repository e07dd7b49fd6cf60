/*
 * Animated two-layer fill bar. SetValue jumps both fills at once and stops any animation. The
 * Value setter clamps to 0..1 and starts a two-phase animation in Update: the main fill eases to
 * the target first, then the auxiliary fill follows. For example, 0.8 set to 0.5 moves main down
 * while aux stays at 0.8 as a trail, and aux only moves once main is within 0.02.
 */
using UnityEngine;
using UnityEngine.UI;

	public class NiceFillBar : MonoBehaviour
	{
		public Image main_fill;
		public Image aux_fill;

		public float animation_speed;

		float value;

		bool animating = false;
		bool main_fill_animated = false;
		float smooth_duration = 0;
		float current_animation_speed = 0;

		public void SetValue (float val)
		{
			value = val;

			main_fill.fillAmount = val;
			aux_fill.fillAmount = val;

			animating = false;
		}

		public float Value
		{
			get { return value; }
			set
			{
				// The setter leaves the fills alone; Update moves them and restarts both phases
				// from the main fill.
				this.value = Mathf.Clamp (value, 0f, 1f);
				animating = true;

				current_animation_speed = animation_speed;
				smooth_duration = 0;
				main_fill_animated = false;
			}
		}

		void Update ()
		{
			if (!animating)
				return;

			if (main_fill_animated)
			{
				smooth_duration += Time.deltaTime;
				// The smoothTime passed to SmoothDamp is smooth_duration, which grows every frame,
				// so easing slows over time. animation_speed is the max speed, and
				// current_animation_speed is the velocity that SmoothDamp carries between frames.
				aux_fill.fillAmount = Mathf.SmoothDamp (aux_fill.fillAmount, this.value, ref current_animation_speed, smooth_duration, animation_speed);
                // Within 0.02 the fill snaps to the target to end the phase.
                if (Mathf.Abs(aux_fill.fillAmount - value) < 0.02f)
                {
                    aux_fill.fillAmount = this.value;
                    animating = false;
                    main_fill_animated = false;
                }
			}
			else
			{
				smooth_duration += Time.deltaTime;
				main_fill.fillAmount = Mathf.SmoothDamp (main_fill.fillAmount, this.value, ref current_animation_speed, smooth_duration, animation_speed);
                if (Mathf.Abs(main_fill.fillAmount - value) < 0.02f)
                {
                    main_fill.fillAmount = this.value;
                    main_fill_animated = true;
                    smooth_duration = 0;
                    // Resets the timing and velocity so the aux phase starts like the main phase
                    // did.
                    current_animation_speed = animation_speed;
                }
			}
		}
	}
