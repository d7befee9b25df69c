/*
 * Three ordered stages of a document build: started, progressing, then complete.
 */
using System.ComponentModel;

namespace IxdaLio.DrariRix.Helpers {

	[Description("Document Build Status enumeration.")]
	public enum DocumentBuildStatus {

		BuildStarted        = 0,

		BuildProgressing    = 1,

		BuildComplete       = 2
	};
}
