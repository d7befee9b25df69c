/*
 * Handlers receive the sender and FinalizeGraphLayoutEventArgs with the graph's node locations.
 */
using System;
using System.Collections;
using IxdaLio.DrariRix.Generator;

namespace IxdaLio.DrariRix
{
	public delegate void FinalizeGraphLayoutEventHandler(object sender, FinalizeGraphLayoutEventArgs e);
}
