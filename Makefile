# Builds the library, its stand-ins, tests and example for net48, and runs them under Mono.
NUGET_PACKAGES ?= $(HOME)/.nuget/packages
XUNIT = $(NUGET_PACKAGES)/xunit.runner.console/2.9.3/tools/net48/xunit.console.exe
# The example needs a display: without one it runs inside Xvfb.
DISPLAY_RUN = $(if $(DISPLAY),,xvfb-run -a)

.PHONY: build test example

build:
	dotnet build cg.slnx

# The library's singletons are process-wide, so the tests run one at a time.
test: build
	xvfb-run -a mono $(XUNIT) tests/bin/Debug/net48/cg.Tests.dll -parallel none

example: build
	$(DISPLAY_RUN) mono example/bin/Debug/net48/Example.exe
