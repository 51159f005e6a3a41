namespace ConfigWizard
{
	/// <summary>
	/// Strongly typed access to Resource1.resx.
	/// </summary>
	internal class Resource1
	{
		private static System.Resources.ResourceManager resourceMan;

		internal static System.Resources.ResourceManager ResourceManager
		{
			get
			{
				// Built on first use, then reused for every later lookup.
				if(resourceMan == null)
					resourceMan = new System.Resources.ResourceManager("ConfigWizard.Resource1", typeof(Resource1).Assembly);
				return resourceMan;
			}
		}

		internal static System.Drawing.Icon MainIcon
		{
			get
			{
				// A missing resource gives null; a resource that is not an Icon makes the cast
				// throw.
				return (System.Drawing.Icon)ResourceManager.GetObject("MainIcon");
			}
		}
	}
}
