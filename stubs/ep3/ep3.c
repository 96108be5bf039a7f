/* Stand-in for ExtLib\EP3.dll (placeholder until written). */
