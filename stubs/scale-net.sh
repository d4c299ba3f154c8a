#!/usr/bin/env bash
# Stand-in network for the scales (devices that can't be had here): a network namespace
# `evscale` joined to this host by a veth pair, 169.254.77.1 on this side and 169.254.77.2 for
# the scale. The scale must be its own host, since it listens at the same port as the server.
# `up` makes what is missing and may run again; `down` removes both. Needs root.
set -euo pipefail
case "${1:-}" in
  up)
    ip netns list | grep -qw evscale || ip netns add evscale
    if ! ip link show evhost >/dev/null 2>&1; then
      ip link add evhost type veth peer name evscale0 netns evscale
      ip addr add 169.254.77.1/24 dev evhost
      ip link set evhost up
      ip -n evscale addr add 169.254.77.2/24 dev evscale0
      ip -n evscale link set evscale0 up
      ip -n evscale link set lo up
    fi
    ;;
  down)
    ip link del evhost 2>/dev/null || true
    ip netns del evscale 2>/dev/null || true
    ;;
  *)
    echo "usage: $0 up|down" >&2
    exit 2
    ;;
esac
