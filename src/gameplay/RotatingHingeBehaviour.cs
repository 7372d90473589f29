/*
 * Drives one physical hinge pinned to a bubble through a HingeJoint2D. While the joint's limits
 * are pinned to its current angle, the bubble cannot swing. Rotate opens the limits toward a
 * target angle and turns the motor on until that angle is reached or two seconds of physics steps
 * pass. ConnectRigidbody2D must run once before Rotate, because Rotate and its coroutine both use
 * the joint. Each outcome is dispatched on rotationResultSignal and mirrored by a character
 * animation. The character comes from the provider, so SetupWithCharacterProvider must run before
 * SetFullSimulated.
 */
namespace fenlevio.gameplay
{
    using System.Collections;
    using UnityEngine;
    using Alsanor.Signals;
    using foundation;

    public class RotatingHingeBehaviour : DataBehaviour<RotatingHingeData>, ICullableBehaviour
    {
        public RotatingHingeCharacterBehaviour characterBehaviour;
        public GameObject hinge;

        private HingeJoint2D _hingeJoint;
        private IEnumerator _rotationRoutine;
        private RotatingHingeEngine.ISpineCharacterProvider _characterProvider;

        public Signal<RotationResult> rotationResultSignal = new Signal<RotationResult>();

        public enum RotationResult
        {
            Success,
            Fail
        }

        public void SetupWithCharacterProvider(RotatingHingeEngine.ISpineCharacterProvider characterProvider)
        {
            _characterProvider = characterProvider;
        }

        /// <summary>
        /// Adds the joint with motor speed set to twice degreesPerRotation and max torque 1000, but
        /// leaves the motor off and locks the limits at the current angle. A second call throws.
        /// The character is mirrored on x for positive steps: 60 gives scale x of -1, and -60 gives
        /// 1.
        /// </summary>
        public void ConnectRigidbody2D(float degreesPerRotation, Rigidbody2D bubbleRigidbody2D)
        {
            if (_hingeJoint != null)
            {
                throw new UnityException("Trying to connect a hinge twice");
            }

            _hingeJoint = gameObject.AddComponent<HingeJoint2D>();
            _hingeJoint.connectedBody = bubbleRigidbody2D;
            JointMotor2D motor = _hingeJoint.motor; // this is a copy of the structure, so just sets it back later
            {
                motor.motorSpeed = degreesPerRotation * 2;
                motor.maxMotorTorque = 1000;
            }
            _hingeJoint.motor = motor;
            _hingeJoint.useMotor = false;

            SetLimitsToCurrentAngle();
            _hingeJoint.useLimits = true;

            characterBehaviour.transform.localScale = new Vector3(degreesPerRotation > 0 ? -1 : 1, 1f, 1f);
        }

        /// <summary>
        /// Setting min and max to the same angle freezes the joint where it stands. This runs at
        /// connect time and after every rotation ends or is interrupted.
        /// </summary>
        private void SetLimitsToCurrentAngle()
        {
            float minAngle = _hingeJoint.jointAngle;
            float maxAngle = _hingeJoint.jointAngle;
            
            SetMotorProperties(minAngle, maxAngle);
        }

        private void SetMotorProperties(float minAngle, float maxAngle)
        {
            JointAngleLimits2D limits = _hingeJoint.limits; // this is a copy of the structure, so just sets it back later
            {
                limits.min = minAngle;
                limits.max = maxAngle;
            }
            _hingeJoint.limits = limits;
        }

        /// <summary>
        /// Hides the hinge, stops any running rotation and removes the joint, leaving the bubble
        /// unconstrained. Both fields are nulled, so a repeat call only hides the hinge again.
        /// </summary>
        public virtual void Disconnect()
        {
            hinge.SetActive(false);
            
            if (_rotationRoutine != null)
            {
                StopCoroutine(_rotationRoutine);
                _rotationRoutine = null;
            }

            if (_hingeJoint != null)
            {
                Destroy(_hingeJoint);
                _hingeJoint = null;
            }
        }

        /// <summary>
        /// An interrupted rotation is first frozen at its current angle with the motor off. The new
        /// target is then measured from wherever the bubble stopped.
        /// </summary>
        public void Rotate(float motorTorque)
        {
            if (_rotationRoutine != null)
            {
                StopCoroutine(_rotationRoutine);
                SetLimitsToCurrentAngle();
                _hingeJoint.useMotor = false;
            }
            
            _rotationRoutine = RotateRoutine(motorTorque);
            StartCoroutine(_rotationRoutine);
        }

        /// <summary>
        /// Required by ICullableBehaviour; this state needs no work here.
        /// </summary>
        public void SetNotSimulated()
        {
        }

        public void SetStaticSimulated()
        {
        }

        /// <summary>
        /// Takes a character from the provider, so _characterProvider must already be set.
        /// </summary>
        public void SetFullSimulated()
        {
            SpineCharacterWrapper spineCharacterWrapper = _characterProvider.GetUnusedCharacter();
            characterBehaviour.SetupWithSpineCharacter(spineCharacterWrapper);
            characterBehaviour.PlayIdleAnimation();
        }

        /// <summary>
        /// Targets the current angle plus degreesPerRotation, limits the joint to that span and
        /// lets the motor push with the given torque. Each fixed step checks whether the angle has
        /// passed the target in the rotation's direction. For example, a step of -60 from angle 10
        /// ends at -50 and succeeds once jointAngle &lt;= -50. If 2 seconds of fixed steps pass
        /// without that, the rotation counts as a fail.
        /// </summary>
        private IEnumerator RotateRoutine(float motorTorque)
        {
            characterBehaviour.PlayPushAnimation();
            
            float endAngle = _hingeJoint.jointAngle + data.degreesPerRotation;

            // configure motor to safety-limit the joint angle, 
            // but also because that is the only way to set the motor speed to 0
            _hingeJoint.useMotor = true;
            JointMotor2D motor = _hingeJoint.motor; // this is a copy of the structure, so just sets it back later
            {
                motor.maxMotorTorque = motorTorque;
            }
            _hingeJoint.motor = motor;
            SetMotorProperties(_hingeJoint.jointAngle, endAngle);

            float duration = 0;
            bool isAtAngle = false;
            while (duration < 2f)
            {
                isAtAngle = data.degreesPerRotation > 0 ? _hingeJoint.jointAngle >= endAngle : _hingeJoint.jointAngle <= endAngle;
                if (isAtAngle)
                {
                    break;
                }

                duration += Time.fixedDeltaTime;
                yield return new WaitForFixedUpdate();
            }

            if (!isAtAngle)
            {
                rotationResultSignal.Dispatch(RotationResult.Fail);
                characterBehaviour.PlayFailAnimation();
            }
            else
            {
                rotationResultSignal.Dispatch(RotationResult.Success);
                characterBehaviour.PlaySucceedAnimation();
            }
            
            // On either outcome, the joint is refrozen at whatever angle it reached. Clearing the
            // field tells Rotate that nothing is running.
            SetLimitsToCurrentAngle();
            _hingeJoint.useMotor = false;

            _rotationRoutine = null;
        }

        /// <summary>
        /// The keyed variant overrides this to toggle its key as well.
        /// </summary>
        public virtual void SetAppearanceActive(bool isActive)
        {
            characterBehaviour.gameObject.SetActive(isActive);
            hinge.SetActive(isActive);
        }
    }
}
