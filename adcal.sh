#!/usr/bin/env bash
# One entry point for this machine: ./adcal.sh setup | test | server | start
#   setup  installs Debian's packages, starts Firebird, creates the database from the shipped schema and
#          writes the registry settings of the server machine (Mono keeps the registry under MONO_REGISTRY_PATH)
#   test   builds every part that compiles and runs the tests on their own database and registry
#          (more arguments go to the xunit console runner, e.g. -class AdCal.Tests.DbTest)
#   server starts the remote event server (014) under mono-service in the background, unless it runs
#   start  starts Firebird and the remote event server where they aren't running, then the calendar on $DISPLAY
set -euo pipefail
cd "$(dirname "$0")"
ROOT=$PWD
export MONO_IOMAP=all
CONFIG=Debug
BIN=bin/$CONFIG/net48
SCHEMA=$ROOT/002_JalrinoAdCalV2Db/schema.sql
FB_DATA=/var/lib/firebird/3.0/data

packages() {
  if ! command -v mono >/dev/null || ! command -v isql-fb >/dev/null || ! command -v Xvfb >/dev/null || ! command -v lpadmin >/dev/null || ! command -v xchm >/dev/null; then
    apt-get update -qq
    DEBIAN_FRONTEND=noninteractive apt-get install -y -qq mono-complete xvfb firebird3.0-server imagemagick xdotool cups printer-driver-cups-pdf xchm >/dev/null
  fi
}

# the printer: CUPS with a PDF printer as the default (files in ~/PDF)
start_cups() {
  pgrep -x cupsd >/dev/null || /usr/sbin/cupsd
  for _ in $(seq 50); do LC_ALL=C lpstat -r 2>/dev/null | grep -q "is running" && break; sleep 0.2; done   # a socket left behind is no scheduler
  lpstat -p PDF >/dev/null 2>&1 || lpadmin -p PDF -v cups-pdf:/ -E -P /usr/share/ppd/cups-pdf/CUPS-PDF_noopt.ppd 2>/dev/null
  lpadmin -d PDF
}

sysdba_password() { (. /etc/firebird/3.0/SYSDBA.password; echo "$ISC_PASSWORD"); }

# one server only: a server still starting doesn't listen yet, so its process is looked for, not the port
# (a second one waits for the first and takes its place when that is stopped, so the service never stops)
start_firebird() {
  pgrep -x firebird >/dev/null || (/usr/sbin/firebird >/dev/null 2>&1 &)
  for _ in $(seq 50); do (exec 3<>/dev/tcp/127.0.0.1/3050) 2>/dev/null && break; sleep 0.2; done
}

# create_database FILE: a new database from the shipped schema (an old one of that name is dropped)
create_database() {
  local db=$1 pw; pw=$(sysdba_password)
  rm -f "$db"
  echo "CREATE DATABASE 'localhost:$db' USER 'SYSDBA' PASSWORD '$pw' DEFAULT CHARACTER SET ISO8859_1;" | isql-fb -q
  isql-fb -q -user SYSDBA -password "$pw" "localhost:$db" -i "$SCHEMA"
  chown firebird:firebird "$db" 2>/dev/null || true
}

# write_settings DBFILE LOGDIR BACKUPDIR RUNDIR: the registry values of a server machine that also runs a calendar
write_settings() {
  local db=$1 logdir=$2 backupdir=$3 rundir=$4 pw; pw=$(sysdba_password)
  ROOT_SIGNATURE=$(tr -dc a-z0-9 </dev/urandom | head -c 8 || true)   # the calendar's root user signature
  local c='Software\Jalrino\Calendar' s='Software\Jalrino\RemoteEventServer' svc='SYSTEM\CurrentControlSet\Services\RemoteEventService'
  MONO_PATH=$ROOT/003_LorroDor/$BIN csharp -r:LorroDor.dll -e "
    System.Action<string, string, string> Set = (p, k, v) => LorroDor.Settings.setValue(new LorroDor.RegSetting(p, k, \"\", true, \"LocalMachine\"), v);
    Set(@\"$s\App\", \"logFile\", \"$logdir/remoteeventserver.log\");
    Set(@\"$s\Network\", \"bindPort\", \"11337\");
    Set(@\"$c\App\", \"logFile\", \"$logdir/adcal.log\");
    Set(@\"$c\App\", \"setupLogFile\", \"$logdir/calendar-setup.log\");
    Set(@\"$c\RemoteEvent\", \"serverHostName\", \"localhost\");
    Set(@\"$c\RemoteEvent\", \"serverPort\", \"11337\");
    Set(@\"$c\RemoteEvent\", \"isServer\", \"true\");
    Set(@\"$c\Db\", \"fbServer\", \"localhost\");
    Set(@\"$c\Db\", \"fbDatabase\", \"$db\");
    Set(@\"$c\App\", \"apptReportXslt\", \"$ROOT/001_JalrinoAdCalV2/$BIN/Report/appointmentreport.xsl\");
    Set(@\"$c\App\", \"apptReportXslt_sv\", \"$ROOT/001_JalrinoAdCalV2/$BIN/Report/appointmentreport_sv.xsl\");
    Set(@\"$c\App\", \"messageReportXslt\", \"$ROOT/001_JalrinoAdCalV2/$BIN/Report/messagereport.xsl\");
    Set(@\"$c\App\", \"messageReportXslt_sv\", \"$ROOT/001_JalrinoAdCalV2/$BIN/Report/messagereport_sv.xsl\");
    Set(@\"$c\App\", \"helpFile\", \"$ROOT/001_JalrinoAdCalV2/$BIN/Help/adcal\");
    Set(@\"$c\Db\", \"fbUser\", \"SYSDBA\");
    Set(@\"$c\Db\", \"fbPassword\", LorroDor.Util.GetEncryptedValue(\"$pw\"));
    Set(@\"$c\Db\", \"fbBackupExe\", \"/usr/bin/gbak\");
    Set(@\"$c\Db\", \"fbBackupOutDir\", \"$backupdir\");
    Set(@\"$c\Db\", \"fbBinPath\", \"$ROOT/011_FirebirdInstaller/$BIN/\");
    Set(@\"$c\Db\", \"fbSecurityExe\", \"/usr/bin/gsec\");
    Set(@\"$svc\", \"ServiceName\", \"RemoteEventService\");
    Set(@\"$svc\", \"ImagePath\", \"mono-service -l:$rundir/remoteeventserver.pid -d:$ROOT/014_JalrinoRemoteEventServer/$BIN JalrinoRemoteEventServer.exe\");
    Set(@\"$svc\", \"PidFile\", \"$rundir/remoteeventserver.pid\");
    Set(@\"$svc\", \"Port\", \"11337\");
    Set(@\"$c\Security\", \"rootSignature\", \"$ROOT_SIGNATURE\");
  "
}

build() { dotnet build AdCal.slnx -c $CONFIG -v q -nologo "$@"; }

case "${1:-}" in
  setup)
    packages
    start_firebird
    start_cups
    build
    mkdir -p /var/log/jalrino
    create_database $FB_DATA/adcal.fdb
    write_settings $FB_DATA/adcal.fdb /var/log/jalrino /var/backups/jalrino /run/jalrino
    mono /usr/lib/mono/4.5/installutil.exe 012_FixLogFilePerms/$BIN/FixLogFilePerms.dll >/dev/null   # the calendar's log, writable for users
    # Firebird registered as the calendar's service (a second install would fail and roll back, stopping it)
    # it expects a fresh server's SYSDBA password (masterkey) and sets the stored one (Debian's)
    if [ ! -d "${MONO_REGISTRY_PATH:-/etc/mono/registry}/LocalMachine/system/currentcontrolset/services/firebirdserverdefaultinstance" ]; then
      gsec -user SYSDBA -password "$(sysdba_password)" -modify sysdba -pw masterkey
      mono /usr/lib/mono/4.5/installutil.exe 011_FirebirdInstaller/$BIN/FirebirdInstaller.dll >/dev/null
    fi
    echo "root user signature of the calendar: $ROOT_SIGNATURE"
    ;;
  test)
    build
    start_firebird
    start_cups
    TESTROOT=$(mktemp -d /tmp/adcal-test.XXXXXX)
    export MONO_REGISTRY_PATH=$TESTROOT/registry
    TESTDB=$FB_DATA/adcal-test-${TESTROOT##*.}.fdb   # one database per run: runs may overlap
    trap 'rm -f "$TESTDB"' EXIT
    create_database "$TESTDB"
    write_settings "$TESTDB" "$TESTROOT" "$TESTROOT/backup" "$TESTROOT"
    export ADCAL_TEST_ROOT=$TESTROOT
    set +e
    timeout 2400 mono ~/.nuget/packages/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe tests/$BIN/AdCal.Tests.dll -noshadow -parallel none "${@:2}" | tee "$TESTROOT/xunit.log"
    rc=${PIPESTATUS[0]}
    awk '/Total:/ { gsub(",", ""); for (i = 1; i <= NF; i++) { if ($i == "Total:") t += $(i+1); if ($i == "Failed:") f += $(i+1); if ($i == "Errors:") e += $(i+1); if ($i == "Skipped:") s += $(i+1) } }
         END { printf "%d passed, %d failed, %d skipped\n", t - f - s, f + e, s }' "$TESTROOT/xunit.log"
    exit $rc
    ;;
  server)
    RUN=/run/jalrino SERVER=014_JalrinoRemoteEventServer/$BIN
    [ -f $SERVER/JalrinoRemoteEventServer.exe ] || build
    mkdir -p $RUN
    if [ -s $RUN/remoteeventserver.pid ] && kill -0 "$(cat $RUN/remoteeventserver.pid)" 2>/dev/null; then
      echo "the remote event server runs already (pid $(cat $RUN/remoteeventserver.pid))"; exit 0
    fi
    rm -f $RUN/remoteeventserver.pid   # left by a server that ended: mono-service won't start while its lock file stands
    mono-service -l:$RUN/remoteeventserver.pid -d:$ROOT/$SERVER JalrinoRemoteEventServer.exe
    for _ in $(seq 50); do (exec 3<>/dev/tcp/127.0.0.1/11337) 2>/dev/null && break; sleep 0.2; done   # listening
    ;;
  start)
    : "${DISPLAY:?set DISPLAY to the X display the calendar is shown on}"
    [ -f 001_JalrinoAdCalV2/$BIN/AdCal.exe ] || build
    start_firebird
    start_cups
    "$ROOT/adcal.sh" server
    cd 001_JalrinoAdCalV2/$BIN && MONO_HELP_VIEWER=xchm exec mono AdCal.exe
    ;;
  *) echo "usage: $0 setup|test|server|start" >&2; exit 2 ;;
esac
