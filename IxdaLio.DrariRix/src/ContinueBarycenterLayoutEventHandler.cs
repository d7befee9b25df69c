/*
 * Signature of handlers of the barycenter layout's Continue event.
 */
using System;
using System.Collections;
using IxdaLio.DrariRix.Generator;

namespace IxdaLio.DrariRix
{
	public delegate void ContinueBarycenterLayoutEventHandler(object sender, ContinueBarycenterLayoutEventArgs e);
}
