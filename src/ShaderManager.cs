/*
 * Exposes the most recently awoken ShaderManager as a static singleton. It also defines
 * ShaderInfo, which ties a Unit to an optional rim power and an optional rim color, each paired
 * with a time. The power and color entries stay null until their setter runs or the property is
 * assigned, and IsPower and IsColor report whether they are set.
 */
using UnityEngine;

public class ShaderManager : FFMonoBehaviour
{
	private static ShaderManager instance;

	public static ShaderManager Instance
	{
		get
		{
			return instance;
		}
	}

	public override void Awake()
	{
		base.Awake();
		// Instance stays null until this Awake runs, and any later ShaderManager's Awake replaces
		// it.
		instance = this;
	}

	public class ShaderInfo
	{
		public class RimPower
		{
			private float _time;

			private float _power;

			public float power
			{
				get
				{
					return this._power;
				}
				set
				{
					this._power = value;
				}
			}

			public float time
			{
				get
				{
					return this._time;
				}
				set
				{
					this._time = value;
				}
			}
		}

		public class RimColor
		{
			private float _time;

			private Color _color;

			public Color color
			{
				get
				{
					return this._color;
				}
				set
				{
					this._color = value;
				}
			}

			public float time
			{
				get
				{
					return this._time;
				}
				set
				{
					this._time = value;
				}
			}
		}

		private Unit _unit;

		private ShaderManager.ShaderInfo.RimPower _power;

		private ShaderManager.ShaderInfo.RimColor _color;

		public ShaderManager.ShaderInfo.RimPower power
		{
			get
			{
				return this._power;
			}
			set
			{
				this._power = value;
			}
		}

		public ShaderManager.ShaderInfo.RimColor color
		{
			get
			{
				return this._color;
			}
			set
			{
				this._color = value;
			}
		}

		public bool IsPower
		{
			get
			{
				return this._power != null;
			}
		}

		public bool IsColor
		{
			get
			{
				return this._color != null;
			}
		}

		public void SetRimPower(float power, float time)
		{
			// The RimPower object is created on first use and reused afterwards, so repeated calls
			// overwrite its values in place.
			if (this._power == null)
			{
				this._power = new ShaderManager.ShaderInfo.RimPower();
			}
			this._power.power = power;
			// A time of exactly -1 is stored as 1E+09, and any other value, including 0, is stored
			// as given. For example, SetRimPower(2f, -1f) leaves power 2 and time 1E+09.
			if (time == -1f)
			{
				this._power.time = 1E+09f;
			}
			else
			{
				this._power.time = time;
			}
		}

		public void SetRimColor(Color color, float time)
		{
			if (this._color == null)
			{
				this._color = new ShaderManager.ShaderInfo.RimColor();
			}
			this._color.color = color;
			// SetRimColor follows the same rule: -1 becomes 1E+09.
			if (time == -1f)
			{
				this._color.time = 1E+09f;
			}
			else
			{
				this._color.time = time;
			}
		}

		public Unit unit
		{
			get
			{
				return this._unit;
			}
			set
			{
				this._unit = value;
			}
		}
	}
}
