/*
 * Steers a ParticleSystem like a wavering flame. On each ApplyEffect call it moves a current angle
 * in degrees toward a target angle, picks new targets from random draws and timers, and sometimes
 * changes the system's maxInitialSpeed. It then writes the current angle, in radians, into
 * SparkleAngle. State carries over between calls, so it is meant to run once per frame with that
 * frame's GameTime. When MaxAngleModifier and Direction are both zero, it spins the angle round
 * the full circle instead.
 */
using System;
using Microsoft.Xna.Framework;

namespace CALVOBEX.Monogame.ParticleSystem
{
    public class fxFlame
    {
        /// <summary>
        /// Base direction in degrees. The default −90 becomes (0, −1) through the cos and sin in
        /// PickDirection, which points up when screen y grows downward.
        /// </summary>
        private float _Direction = -90f;
        private float _DirectionTarget = -90f;
        /// <summary>
        /// The angle actually written out; each call moves it toward _DirectionTarget by _CurSpeed
        /// without overshooting.
        /// </summary>
        private float _DirectionCur = -90f;
        /// <summary>
        /// Degrees per second at full rate. Each step is _Speed times a random 0..1 times the
        /// elapsed seconds, so 60 at 1/60 s gives up to 1 degree.
        /// </summary>
        private float _Speed = 1f;
        /// <summary>
        /// New swing targets lie up to this many degrees either side of _Direction, and nudges are
        /// clamped to that band.
        /// </summary>
        private float _MaxAngle = 20f;
        private float _MinPower = 10f;
        /// <summary>
        /// A power draw sets maxInitialSpeed to _MinPower + random·_MaxPower, so the defaults give
        /// 10 to just under 160.
        /// </summary>
        private float _MaxPower = 150f;
        private Random _DirectionalRandom = new Random((int)(DateTime.Now.Ticks / 2));
        private Random _PowerRandom = new Random((int)(DateTime.Now.Ticks / 2));
        private Random random = new Random();
        public float WindDirection = -90f;

        /// <summary>
        /// A draw in [0, 1) must exceed this threshold to change course, so higher values make
        /// changes rarer.
        /// </summary>
        public float WindChangeIndex = 0.5f;
        /// <summary>
        /// Each call draws once, and a value above 0.9 (about one call in ten) re-rolls the power.
        /// </summary>
        public float PowerIndex = 0.9f;

        private float _KeepTo;
        private float _StillTo;
        /// <summary>
        /// _KeepTo is how long a swing holds, _StillTo is the wait before the next swing, and
        /// _DirectionKeep is the swing target that nudges snap back to. All start at 0, so the
        /// first arrival at the target may swing at once.
        /// </summary>
        private float _DirectionKeep;

        /// <summary>
        /// Still time is StillTimeMin + random·StillTimeMax, for example 1 + 0.5·3 = 2.5 s with the
        /// defaults; keep time is formed the same way.
        /// </summary>
        public float StillTimeMax = 3;
        public float StillTimeMin = 1;
        public float KeepTimeMax = 3;
        public float KeepTimeMin = 1;

        /// <summary>
        /// Starts at 1, so the first call moves the angle one degree; after that, each call uses
        /// the step computed on the previous call.
        /// </summary>
        private float _CurSpeed = 1;

        /// <summary>
        /// Divides nudge size during a keep period: _MaxAngle 20 with divider 2 gives nudges up to
        /// 10 degrees.
        /// </summary>
        public float KeepDivider = 2f;

        /// <summary>
        /// _Timer restarts on every swing or nudge and is compared with _StillTo; _KeepTimer
        /// restarts only on a swing and is compared with _KeepTo.
        /// </summary>
        private float _Timer;
        private float _KeepTimer;

        #region properties

        public Random DirectionalRandom
        {
            get { return _DirectionalRandom; }
            set { _DirectionalRandom = value; }
        }

        public Random PowerRandom
        {
            get { return _PowerRandom; }
            set { _PowerRandom = value; }
        }

        public float Direction
        {
            get { return _Direction; }
            set { _Direction = value; }
        }

        public float DirectionTarget
        {
            get { return _DirectionTarget; }
            set { _DirectionTarget = value; }
        }

        public float MinPower
        {
            get { return _MinPower; }
            set { _MinPower = value; }
        }

        public float MaxPower
        {
            get { return _MaxPower; }
            set { _MaxPower = value; }
        }

        public float Speed
        {
            get { return _Speed; }
            set { _Speed = value; }
        }

        public float MaxAngleModifier
        {
            get { return _MaxAngle; }
            set { _MaxAngle = value; }
        }

        public string Key
        {
            get;
            set;
        }

        public string Name
        {
            get;
            set;
        }

        #endregion

        #region ctor

        public fxFlame()
        {

        }

        public fxFlame(Random directionalRandom, Random powerRandom)
        {
            _DirectionalRandom = directionalRandom;
            _PowerRandom = powerRandom;
        }

        /// <summary>
        /// Current and target are set to Direction, so the flame starts at rest. WindDirection is
        /// not set here and stays −90, which is where the flame heads whenever a swing draw fails.
        /// </summary>
        public fxFlame(float maxAngleModifier, float speed, float Direction, float minPower, float maxPower)
        {
            MaxAngleModifier = maxAngleModifier;
            _Speed = speed;
            _Direction = Direction;
            _DirectionCur = Direction;
            _DirectionTarget = Direction;
            _MinPower = minPower;
            _MaxPower = maxPower;
        }

        public fxFlame(float maxAngleModifier, float speed, float Direction, float minPower, float maxPower,
            float windChangeIndex, float stillTimeMin, float stillTimeMax)
        {
            MaxAngleModifier = maxAngleModifier;
            _Speed = speed;
            _Direction = Direction;
            _DirectionCur = Direction;
            _DirectionTarget = Direction;
            _MinPower = minPower;
            _MaxPower = maxPower;
            StillTimeMax = stillTimeMax;
            StillTimeMin = stillTimeMin;
            WindChangeIndex = windChangeIndex;
        }

        public fxFlame(float maxAngleModifier, float speed, float Direction, float minPower, float maxPower,
            Random directionalRandom, Random powerRandom)
        {
            MaxAngleModifier = maxAngleModifier;
            _Speed = speed;
            _Direction = Direction;
            _DirectionCur = Direction;
            _DirectionTarget = Direction;
            _MinPower = minPower;
            _MaxPower = maxPower;
            _DirectionalRandom = directionalRandom;
            _PowerRandom = powerRandom;
        }

        #endregion


        public void ApplyEffect(ParticleSystem particleSystem, GameTime gametime)
        {
            float timeInSec = (float)gametime.ElapsedGameTime.TotalSeconds;
            float modifier = (float)_DirectionalRandom.NextDouble() * _MaxAngle;

            // Spin mode: the angle climbs by a random step and wraps to 0 past 360, with no
            // target.
            if ((_MaxAngle) == 0.0f && (_Direction) == 0.0f)
            {
                _DirectionCur += _CurSpeed;

                _CurSpeed = _Speed * (float)_DirectionalRandom.NextDouble() * timeInSec;

                if (_DirectionalRandom.NextDouble() > PowerIndex)
                {
                    particleSystem.maxInitialSpeed = (_MinPower + (float)_PowerRandom.NextDouble() * _MaxPower);
                }

                if (_DirectionCur > 360)
                    _DirectionCur = 0;
            }
            else
            {
                // Steps toward the target and clamps to it, because only an exact match reaches
                // the branch below that chooses new targets.
                if (_DirectionCur < _DirectionTarget)
                {
                    _DirectionCur += _CurSpeed;

                    if (_DirectionCur > _DirectionTarget)
                    {
                        _DirectionCur = _DirectionTarget;
                    }
                }
                else if (_DirectionCur > _DirectionTarget)
                {
                    _DirectionCur -= _CurSpeed;
                    if (_DirectionCur < _DirectionTarget)
                    {
                        _DirectionCur = _DirectionTarget;
                    }

                }
                else
                {
                    if (_KeepTimer >= _KeepTo)
                    {
                        modifier = (float)_DirectionalRandom.NextDouble() * _MaxAngle;
                        // A new swing needs a draw above WindChangeIndex and an elapsed still
                        // time. Otherwise the flame heads for WindDirection.
                        if (_DirectionalRandom.NextDouble() > WindChangeIndex && _Timer >= _StillTo)
                        {
                            _Timer = 0;
                            if (_DirectionalRandom.NextDouble() > WindChangeIndex)
                                _StillTo = StillTimeMin + (float)_DirectionalRandom.NextDouble() * StillTimeMax;
                            else
                                _StillTo = 0;

                            if (_DirectionalRandom.NextDouble() > 0.5)
                            {
                                // For a new swing the target is the base direction plus or minus
                                // the modifier, for example −90 and 12 give −78 or −102. When
                                // _Direction is 0, a random angle in degrees replaces the base.
                                _DirectionTarget = ((_Direction != 0 ? _Direction : PickRandomDirection()) + modifier);
                            }
                            else
                            {
                                _DirectionTarget = ((_Direction != 0 ? _Direction : PickRandomDirection()) - modifier);
                            }

                            // A swing starts at full power.
                            particleSystem.maxInitialSpeed = _MaxPower;

                            _KeepTimer = 0;

                            _KeepTo = KeepTimeMin + (float)_DirectionalRandom.NextDouble() * KeepTimeMax;
                        }
                        else
                        {
                            _DirectionTarget = WindDirection;
                        }
                        // Stored so that keep-period calls can snap back to this target.
                        _DirectionKeep = _DirectionTarget;
                    }
                    else
                    {
                        modifier = (float)_DirectionalRandom.NextDouble() * _MaxAngle / KeepDivider;
                        // During a keep period the target is either nudged within the band or
                        // reset to _DirectionKeep. With _Direction −90 and _MaxAngle 20, a target
                        // of −105 nudged by −10 clamps to −110. Each nudge also restarts _Timer,
                        // which delays the next swing.
                        if (_DirectionalRandom.NextDouble() > WindChangeIndex)
                        {
                            _Timer = 0;
                            if (_DirectionalRandom.NextDouble() > 0.5)
                            {
                                _DirectionTarget = MathHelper.Clamp(_DirectionTarget + modifier, _Direction - _MaxAngle, _Direction + _MaxAngle);
                            }
                            else
                            {
                                _DirectionTarget = MathHelper.Clamp(_DirectionTarget - modifier, _Direction - _MaxAngle, _Direction + _MaxAngle);
                            }
                        }
                        else
                        {
                            _DirectionTarget = _DirectionKeep;
                        }
                    }
                }

                if (_DirectionalRandom.NextDouble() > PowerIndex)
                {
                    particleSystem.maxInitialSpeed = (_MinPower + (float)_PowerRandom.NextDouble() * _MaxPower);
                }

                // Step for the next call.
                _CurSpeed = _Speed * (float)_DirectionalRandom.NextDouble() * (float)gametime.ElapsedGameTime.TotalSeconds;

            }

            _Timer += timeInSec;
            _KeepTimer += timeInSec;

            // Converts to radians because PickDirection passes SparkleAngle straight to Math.Cos
            // and Math.Sin. This affects only particles spawned afterwards, and only when
            // IsDirectional is set.
            particleSystem.SparkleAngle = MathHelper.ToRadians(_DirectionCur);
        }

        private float PickRandomDirection()
        {
            // Random angle in degrees from 0 up to 360, drawn as radians from 0 to 2π.
            return MathHelper.ToDegrees(RandomBetween(0f, (float)(2 * Math.PI)));
        }

        private float RandomBetween(float min, float max)
        {
            return min + (float)(random.NextDouble()) * (max - min);
        }

    }
}
