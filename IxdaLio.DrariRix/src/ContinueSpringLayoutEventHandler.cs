/*
 * Signature of handlers of the spring layout's Continue event.
 */
using System;
using System.Collections;
using IxdaLio.DrariRix.Generator;

namespace IxdaLio.DrariRix
{
	public delegate void ContinueSpringLayoutEventHandler(object sender, ContinueSpringLayoutEventArgs e);
}
