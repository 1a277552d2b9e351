/*
 * Holds two cueing switches, both on by default; CQGlobals reads them and treats a missing
 * instance as both on.
 */
namespace WelraRo
{
	public class CQCueingOptions
	{
		private bool cueWithShowStops = true;
		private bool uk_CueLights = true;

		public bool CueWithShowStops {
			get { return cueWithShowStops; }
			set { cueWithShowStops = value; }
		}

		public bool UK_CueLights {
			get { return uk_CueLights; }
			set { uk_CueLights = value; }
		}
		public CQCueingOptions()
		{
		}
	}
}
