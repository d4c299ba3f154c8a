/*
 * Two connection kinds; implicit values make Lan 0, the enum's default, and WiFi 1.
 */
using EVMENIA.Net;


namespace EVMENIA.Net.Tools {
	public enum NetworkConnectionTypes{
		Lan,
		WiFi,
	}
}
