/* Stand-in for ExtLib\ISD.dll (placeholder until written). */
