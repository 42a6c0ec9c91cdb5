/*
 * Each frame compares the accelerometer y reading with the previous frame's; a rise above 2
 * vibrates the device and fires shakeEvent.
 */
using UnityEngine;

public class ShakePhone:MonoBehaviour

{
		float old_y;
		float new_y;
		float max_y;
		float min_y;
		float d_y;
	
		public Utils.VoidDelegate shakeEvent;
	
		
		void Update ()
		{
				new_y = Input.acceleration.y;
				d_y = new_y - old_y;
				old_y = new_y;
			
				if(d_y > 2f)
				{
						Handheld.Vibrate();
						
						if(null != shakeEvent) 
						{
								shakeEvent();
						}
				}

		}

}
