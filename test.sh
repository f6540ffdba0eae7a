#!/usr/bin/env bash
# Builds everything, then runs the tests in a network namespace of their own (as root): its only
# Up interfaces are lo and a veth pair, so the search's broadcast never leaves this machine.
set -euo pipefail
cd "$(dirname "$0")"
dotnet build LanvalorTL1.sln
unshare -n -m sh -c 'mount -t sysfs sysfs /sys && ip link set lo up &&
  ip link add tl1a type veth peer name tl1b && ip addr add 10.10.0.1/24 dev tl1a &&
  ip link set tl1a up && ip link set tl1b up && sleep 1 &&
  dotnet test LanvalorTL1.sln --no-build'
