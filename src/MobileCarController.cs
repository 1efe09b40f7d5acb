/*
 * Turns on-screen mobile controls into the drive inputs that the base CarController asks for
 * through GetInput. With no button source assigned, all inputs are zero and the current gear is
 * kept. Otherwise brake, steering, clutch and handbrake come from the buttons, and the steering
 * gyro factor is scaled by speed. A numeric gear selector then picks the target gear and throttle.
 * Externally set damage flags can replace the brake value, or force gear 1 with automatic
 * shifting. The reverse and drive branches also rewrite the brake torque on both axles and the
 * brake-button sensitivity, depending on speed.
 */
using System.Collections;								// Needed for Coroutines.
using System.Collections.Generic;						// Needed for Lists.
using UnityEngine;										// Needed for Unity specific functions.
using UnityEngine.UI;

public class MobileCarController : CarController {

	public RCC_MobileButtonsEdited mobileButtons;
	//GEAR UP AND DOWN



	public void gearUp(){

		// Only gearNumber changes here: it takes the drivetrain's current gear plus one. The
		// drivetrain itself is not touched.
		gearNumber = drivetrain.gear;
		gearNumber++;

	}




	public void gearDown(){

		gearNumber = drivetrain.gear;
		gearNumber--;


	}

	public UnityEngine.UI.Text gearText;
	public int gearNumber = 2;
	public int hey = 0;
	public float mySpeed;

	// Setting inputs, import all inputs.
	protected override void GetInput(out float throttleInput, out float brakeInput, out float steerInput, out float handbrakeInput, out float clutchInput, out bool startEngineInput, out int targetGear) {

		// Without buttons the car gets idle inputs and holds its present gear.
		if (mobileButtons == null) {

			throttleInput = 0f;
			brakeInput = 0f;
			handbrakeInput = 0f;
			steerInput = 0f;
			clutchInput = 0f;
			startEngineInput = false;
			targetGear = drivetrain.gear;

		} else {

			// initialThroat is the creep throttle used at standstill when gas is released: 1 for
			// AWD, 0.4 otherwise.
			if (drivetrain.transmission == Drivetrain.Transmissions.AWD) {
				initialThroat = 1f;
			} else {
				initialThroat = .4f;
			}

			bool gearUpInput = false, gearDownInput = false;

			// When this flag is set, the brake comes from brakeFromCode and the brake button is
			// ignored.
			if(isRCCCanvasDisabledAndCarDamaged)
			{

				brakeInput = brakeFromCode;

			}

			else

			{


				brakeInput = mobileButtons.brakeInput;
			}


			// The thresholds below compare against velo multiplied by 3.6.
			mySpeed = 3.6f * (drivetrain.velo);

			handbrakeInput = mobileButtons.handbrakeInput;


			// For example, mySpeed 45 falls in the middle band, so gyroFactor is 1.5.
			if (mySpeed < 20) {
				mobileButtons.gyroFactor = 3f;
			} else if (mySpeed < 60) {
				mobileButtons.gyroFactor = 1.5f;
			} else {
				mobileButtons.gyroFactor =1f;
			}
			 


			steerInput = mobileButtons.steeringWheelInput;
			gearUpInput = mobileButtons.gearUpInput;
			gearDownInput = mobileButtons.gearDownInput;




			clutchInput = mobileButtons.clutchInput;

			startEngineInput = false;
			handbrakeInput = mobileButtons.handbrakeInput;
			throttleInput = 0f;
			targetGear = drivetrain.gear;





			// Label mapping: gear 0 shows "R", gear 1 shows "N", and gears 2 to 8 show "1" to "7".
			if (drivetrain.gear != targetGear) {

				switch (targetGear) {
				case 0:
					gearText.text = "R";
					break;
				case 1:
					gearText.text = "N";
					break;
				case 2:
					gearText.text = "1";
					break;
				case 3:
					gearText.text = "2";
					break;
				case 4:
					gearText.text = "3";
					break;
				case 5:
					gearText.text = "4";
					break;
				case 6:
					gearText.text = "5";
					break;
				case 7:
					gearText.text = "6";
					break;
				case 8:
					gearText.text = "7";
					break;
				}
				
			}

		


			
			// Selector bands: below 1 gives gear 1, 1 up to 2 gives gear 0, 2 up to 3 gives gear
			// 1, and 3 or more is drive.
			float gearInput = mobileButtons.gearInput;
			mySpeed = 3.6f * (drivetrain.velo);

			

			// Damage wins over the selector: gear 1, automatic clutch and shifting, and throttle
			// left at 0.
			if(isDamaged == true)
			{
				targetGear = 1;
				drivetrain.autoClutch = true;
				drivetrain.automatic = true;


			}
			else
			{
				
			
		
			if (gearInput < 1) {

				targetGear = 1;
				throttleInput = mobileButtons.gasInput;
			

			} else if (gearInput < 2) {

					
				targetGear = 0;

					if (brakeInput < .001f) {
						// Creep falls linearly from initialThroat to 0 as mySpeed goes from 0 to
						// 10. A non-AWD car at 5 gets 0.2, and the throttle is the larger of that
						// and gas.
						float dist = Mathf.Clamp01(Mathf.Lerp(initialThroat, 0f, mySpeed / 10f));
						throttleInput = (dist > mobileButtons.gasInput) ? dist : mobileButtons.gasInput;

					} else {

						throttleInput = mobileButtons.gasInput;

					}

					// Below 3, torque is 70 with sensitivity 5; below 7, torque is 800; otherwise
					// 1000. Both higher bands use sensitivity 10000.
					if (mySpeed < 3) {

						axles.frontAxle.brakeFrictionTorque = 70;
						axles.rearAxle.brakeFrictionTorque = 70;
						mobileButtons.brakeButton.sensitivity = 5;
					
					} else if (mySpeed < 7) {


						axles.frontAxle.brakeFrictionTorque = 800;
						axles.rearAxle.brakeFrictionTorque = 800;
						mobileButtons.brakeButton.sensitivity = 10000;
					
					} else {
					

						axles.frontAxle.brakeFrictionTorque = 1000;
						axles.rearAxle.brakeFrictionTorque = 1000;
						mobileButtons.brakeButton.sensitivity = 10000;

					}

			


			} else if (gearInput < 3) {

				targetGear = 1;
				throttleInput = mobileButtons.gasInput;
			

			} else {

				// This only lifts reverse or neutral into gear 2; higher gears are kept.
				if (drivetrain.gear < 2)
					targetGear = 2;

				// Creep applies only when the brake is exactly zero.
				if (brakeInput == 0) {
						float dist = Mathf.Clamp01(Mathf.Lerp(initialThroat, 0f, mySpeed / 10f));
						throttleInput = (dist > mobileButtons.gasInput) ? dist : mobileButtons.gasInput;

				} else {

					throttleInput = mobileButtons.gasInput;

					}

					if (mySpeed < 3) {

						axles.frontAxle.brakeFrictionTorque = 70;
						axles.rearAxle.brakeFrictionTorque = 70;
						mobileButtons.brakeButton.sensitivity = 5;

					} else if (mySpeed < 7) {


						axles.frontAxle.brakeFrictionTorque = 800;
						axles.rearAxle.brakeFrictionTorque = 800;
						mobileButtons.brakeButton.sensitivity = 10000;

					} else {


						axles.frontAxle.brakeFrictionTorque = 1000;
						axles.rearAxle.brakeFrictionTorque = 1000;
						mobileButtons.brakeButton.sensitivity = 10000;

					}

				

				}
			}

		}


	}

	/// <summary>
	/// This value is overwritten on every GetInput call with buttons present.
	/// </summary>
	public float initialThroat;
	public float brakeFromCode = 0;
	public bool isRCCCanvasDisabledAndCarDamaged;
	public bool isDamaged;

}
