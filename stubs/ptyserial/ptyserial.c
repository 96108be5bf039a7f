/* Stand-in for the USB serial driver (placeholder until written). */
